/*
 * Builds the map scene in code through Kit: a manager with the view and UI controllers under it,
 * then the scrolling background with its markers, level buttons and car, then the fields that link
 * them all. Clicks reach their handlers only through the Kit.Wire hookups made here.
 */
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The map: a drifting background with the car and the level buttons, and the shop button.
    /// </summary>
    public static class MapPage
    {
        public static void Build()
        {
            var page = Kit.Add<MapPageManager>("MapPageManager");
            var view = Kit.Add<MapPageViewController>("view", page.transform);
            var ui = Kit.Add<MapUIController>("ui", page.transform);
            page.viewController = view;
            page.uiController = ui;
            page.successSmallParticle = Kit.Add<Particle2DSystem>("successSmallParticle", page.transform);
            view.functionSprkle = Kit.Add<Particle2DSystem>("functionSprkle", view.transform);

            // The background is wider than the screen; level i's place is at x = 2i - 7.
            var map = Kit.Go("map");
            var bgObject = Kit.Sprite("bg", map.transform, 0, 0, 19.57f, 7.68f);
            var bg = bgObject.AddComponent<BgController>();
            // Markers 0 to 7 lie under bg, so they scroll with it: i = 0 gives x = -7 and i = 7
            // gives x = 7.
            for (int i = 0; i < 8; i++)
            {
                Kit.Go(i.ToString(), bg.transform, 2 * i - 7, 0);
            }
            var buttons = Kit.Go("btnContainer", bg.transform);
            Kit.Go("start", buttons.transform, -7, 0);
            // Buttons start at i = 1, so Level1 sits at x = -5 and Level7 at x = 7; the start
            // point at -7 has no button.
            for (int i = 1; i < 8; i++)
            {
                var button = Kit.Sprite("Level" + i, buttons.transform, 2 * i - 7, 0, 1, 1);
                Kit.Wire(button.AddComponent<SpriteTouch>().onClick, view, "ChangeScene", button);
            }
            bg.car = Kit.Sprite("car", bg.transform, -8, -3).transform;
            view.bgController = bg;
            view.container = map.transform;
            view.btnContainer = buttons.transform;
            view.handTap = Kit.Ui("handTap", null, 0, -200, 100, 100, false).GetComponent<RectTransform>();

            ui.shopBtn = Kit.Button("shopBtn", null, 450, 320, view, "ClickStore");
            // Expects Kit.Button to have added a UITouchScale. The button is given view and
            // ClickStore through Kit.Button, and ShowShop on the manager is wired here as well.
            Kit.Wire(ui.shopBtn.GetComponent<UITouchScale>().onTouchClick, page, "ShowShop");
        }
    }
}
