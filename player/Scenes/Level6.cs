using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// The manicure: the two girls, the hand and nail templates the view copies for each girl,
    /// the finger view, and the bench with its hand panel and finger panel of tabs, each tab
    /// opening its bar of icons in the second bar.
    /// </summary>
    public static class Level6
    {
        // Where the hand's five nails sit on the hand (HandViewController.MoveNailToHand).
        static readonly Vector2[] s_fingers =
        {
            new Vector2(3.17f, 1.38f), new Vector2(1.597f, 4.895f), new Vector2(-0.006f, 5.539f),
            new Vector2(-1.489f, 5.091f), new Vector2(-3.344f, 3.181f),
        };

        public static void Build()
        {
            var page = Kit.Add<HandPageManager>("HandPageManager");
            var view = Kit.Add<HandViewController>("view", page.transform);
            var uiRoot = Kit.Ui("ui", null, 0, 0, 1024, 768, false);
            var ui = uiRoot.AddComponent<HandUIController>();
            page.viewController = view;
            page.uiController = ui;
            int range = LayerMask.NameToLayer("DecorateRangeLayer");

            // The girls slide in from the left to pos1 and pos2.
            var models = Kit.Go("ModelContainer", view.transform, 3.5f, 0);
            Kit.Go("pos1", models.transform, -5.28f, 0);
            Kit.Go("pos2", models.transform, -1.7f, 0);
            view.model1 = Models.Build("model1", models.transform, 1, -12, view);
            view.model2 = Models.Build("model2", models.transform, 2, -9, view);

            // The hand and finger views; each girl's hand is made here from handTemplate.
            var container = Kit.Go("Container", view.transform, 0, -1.5f);
            container.SetActive(false);
            view.container = container.transform;
            var finger = Kit.Go("fingerContainer", container.transform, -1.5f, -1.5f);
            Kit.Sprite("finger", finger.transform);
            finger.SetActive(false);
            view.fingerContainer = finger.transform;

            var hand = Kit.Go("handTemplate", view.transform);
            Kit.Sprite("hand", hand.transform, 0, 1.8f, 8, 8).layer = range;
            Kit.Sprite("ring", hand.transform, 1.6f, 1.2f).SetActive(false);
            Kit.Sprite("bracelet", hand.transform, 0, -1.5f).SetActive(false);
            Kit.Go("handDecorationContainer", hand.transform);
            Kit.Go("handNailsContainer", hand.transform);
            Kit.Sprite("Arrow", hand.transform, 0, 7);
            var touch = Kit.Go("touch", hand.transform);
            for (int i = 0; i < 5; i++)
            {
                Kit.Sprite((i + 1).ToString(), touch.transform, s_fingers[i].x, s_fingers[i].y, 1.2f, 2f).AddComponent<SpriteTouch>();
            }
            hand.SetActive(false);
            view.handTemplate = hand.transform;

            // A nail: shape mask and colour, shading, tags, stickers, one collider per shape
            // (shape 1's on at first) and the canvas painted inside the mask.
            var nail = Kit.Go("nailTemplate", view.transform);
            foreach (string part in new[] { "nail", "nail_1", "mask", "shading", "tags" })
            {
                Kit.Sprite(part, nail.transform);
            }
            nail.transform.Find("shading").gameObject.SetActive(false);
            nail.transform.Find("tags").gameObject.SetActive(false);
            Kit.Go("nailDecorationContainer", nail.transform);
            var collisions = Kit.Go("nailCollisions", nail.transform);
            for (int i = 1; i <= 6; i++)
            {
                var shape = Kit.Sprite(i.ToString(), collisions.transform, 0, 0, 1.6f, 2.2f);
                shape.layer = range;
                shape.SetActive(i == 1);
            }
            Kit.Sprite("canvas", nail.transform).AddComponent<RenderTexturePainter>();
            nail.SetActive(false);
            view.nailTemplate = nail.transform;
            view.stencilDwawInMask = new Material(Shader.Find("Sprites/StencilDrawInMask"));

            // The menu buttons.
            var top = Kit.Ui("top", uiRoot.transform, 0, 384, 1024, 0, false);
            ui.mapBtn = Button("mapBtn", top.transform, -440, 100, page, "BackToMap", true);
            ui.okBtn = Button("okBtn", uiRoot.transform, 440, 300, page, "BackToMap", false);
            ui.backBtn = Button("backBtn", uiRoot.transform, -440, 200, view, "BackToSelectGirl", false);
            ui.handBtn = Button("handBtn", uiRoot.transform, -440, -180, view, "SwitchToHand", false);
            ui.fingerBtn = Button("fingerBtn", uiRoot.transform, -440, -300, view, "OnClickFingerMenuButton", false);

            // The bench hides at x 310 and shows at x 10; panel 1 the hand, panel 2 the finger.
            var benchRoot = Kit.Ui("benchRoot", uiRoot.transform, 400, 0, 0, 0, false);
            ui.bench = Kit.Ui("bench", benchRoot.transform, 310, 0, 120, 700, false).GetComponent<RectTransform>();
            var handPanel = Panel("hand", ui.bench);
            var fingerPanel = Panel("finger", ui.bench);
            ui.secondBar = Kit.Ui("secondBar", ui.bench, -140, 0, 120, 400, false).GetComponent<RectTransform>();
            ui.m_SecondContent = Kit.Ui("secondContent", ui.secondBar, 0, 0, 120, 400, false).GetComponent<RectTransform>();
            view.secondContent = ui.m_SecondContent;

            var bars = new[]
            {
                Bar("shapeIcons", ui, view, "ChangeNailShape", "shape", 1, 2, 3),
                Bar("ringIcons", ui, view, "ChangeRing", "ring", 1, 2, 0),
                Bar("handTagIcons", ui, view, "AddHandDecorations", "handTag", 1, 2, 0),
                Bar("braceletIcons", ui, view, "ChangeBracelet", "bracelet", 1, 2, 0),
                Bar("colorIcons", ui, view, "ChangeColor", "color", 1, 8, -1),
                Bar("shadingIcons", ui, view, "ChangeShading", "shading", 1, 2, 0),
                Bar("nailDecoIcons", ui, view, "ChangeNailDecoration", "nailDeco", 1, 2, 0),
                Bar("nailTagIcons", ui, view, "ChangeNailTags", "nailTag", 1, 2, 0),
            };
            ui.iconBars = bars;
            view.colorIcons = bars[4];

            // The tabs, each with its tool voice: ring, hand stickers and bracelet on the hand panel,
            // the shape and the rest on the finger panel. The shape and the hand tabs carry the four
            // ticks of steps 1 to 4.
            ui.benchOkArray = new RectTransform[4];
            string[] tabs = { "shape", "ring", "handTag", "bracelet", "color", "shading", "nailDeco", "nailTag" };
            for (int i = 0; i < tabs.Length; i++)
            {
                bool onHand = i > 0 && i < 4;
                int slot = i == 0 ? 0 : onHand ? i - 1 : i - 3;
                var tab = Kit.Ui(tabs[i], onHand ? handPanel : fingerPanel, 0, 240 - slot * 120);
                tab.AddComponent<Toggle>().group = tab.transform.parent.GetComponent<ToggleGroup>();
                var click = tab.AddComponent<UITouchScale>().onTouchClick;
                Kit.Wire(click, ui, "ShowSecondBar", bars[i]);
                if (i < 5) Kit.Wire(click, ui, "PlayToolVoice", i + 1);
                if (i < 4)
                {
                    ui.benchOkArray[i] = Kit.Ui("ok", tab.transform, 40, 40, 30, 30).GetComponent<RectTransform>();
                    ui.benchOkArray[i].localScale = Vector3.zero;
                }
            }
        }

        static RectTransform Button(string name, Transform parent, float x, float y, Object target, string method, bool active)
        {
            var go = Kit.Button(name, parent, x, y, target, method);
            go.SetActive(active);
            return go.GetComponent<RectTransform>();
        }

        static Transform Panel(string name, Transform bench)
        {
            var panel = Kit.Ui(name, bench, 0, 0, 120, 700, false);
            panel.AddComponent<ToggleGroup>();
            panel.SetActive(false);
            return panel.transform;
        }

        /// <summary>A bar of icons item_id, each calling view.method(icon), parked under the UI as ClearSecondBarContent parks them.</summary>
        static RectTransform Bar(string name, HandUIController ui, Object view, string method, string item, params int[] ids)
        {
            var bar = Kit.Ui(name, ui.transform, 2000, 2000, 120, 340, false);
            for (int i = 0; i < ids.Length; i++)
            {
                var icon = Kit.Ui(item + "_" + ids[i], bar.transform, 0, 110 - i * 110);
                Kit.Wire(icon.AddComponent<ToolIconButton>().onClickEvent, view, method, icon);
                var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.one * 0.5f);
                sprite.name = icon.name;
                Kit.Ui("Icon", icon.transform, 0, 0, 80, 80).GetComponent<Image>().sprite = sprite;
            }
            bar.SetActive(false);
            return bar.GetComponent<RectTransform>();
        }
    }
}
