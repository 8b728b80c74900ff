/*
 * Builds Level5's popups in code. The design popup lays out four photos and a 600 x 440 painting
 * canvas with two sticker containers over them. Three icon bars, one of colours and two of
 * stickers, sit off the screen, and buttons call methods on the popup by name to show a bar, page
 * it, clear the design or accept it. The photo popup is a RawImage with a close button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// Level5's popups: the design of the four photos (canvas, stickers, the bars) and the finished photo.
    /// </summary>
    public static partial class Popups
    {
        public static GameObject PhotoDesignPopUp()
        {
            var popup = Root<PhotoDesignPopUp>("PhotoDesignPopUp");
            var root = popup.transform;
            var c = popup.container;
            ((RectTransform)c).sizeDelta = new Vector2(1024, 768);

            // The design, captured from lb to rt: the photos, the canvas over them, the stickers.
            popup.lb = Kit.Ui("lb", c, -470, -180, 0, 0, false).GetComponent<RectTransform>();
            popup.rt = Kit.Ui("rt", c, 130, 260, 0, 0, false).GetComponent<RectTransform>();
            var range = Kit.Go("rangeCollider", c, -170, 40);
            // The range collider is put on the layer named DecorateRangeLayer.
            range.layer = LayerMask.NameToLayer("DecorateRangeLayer");
            popup.rangeCollider = range.AddComponent<BoxCollider2D>();
            popup.rangeCollider.size = new Vector2(600, 440);
            popup.photos = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                // Four 136-wide photos, 150 apart, at x -395, -245, -95 and 55.
                popup.photos[i] = Kit.Ui("photo" + i, c, -395 + 150 * i, 40, 136, 234).GetComponent<Image>();
            }
            var paint = Kit.Ui("drawPaint", c, -170, 40, 600, 440, false);
            // The paint's RawImage ignores raycasts.
            paint.AddComponent<RawImage>().raycastTarget = false;
            popup.drawPaint = paint.AddComponent<RenderTexturePainter>();
            popup.drawPaint.canvasWidth = 600;
            popup.drawPaint.canvasHeight = 440;
            // Stickers are world sprites: the containers have world scale 1.
            popup.stickerContainer1 = Kit.Go("stickerContainer1", c, -170, 40).transform;
            popup.stickerContainer2 = Kit.Go("stickerContainer2", c, -170, 40).transform;
            popup.stickerContainer1.localScale = popup.stickerContainer2.localScale = Vector3.one * 100;
            popup.particle = Kit.Add<Particle2DSystem>("particle", c);

            // The second bar: one of the icon bars at a time, paged by the turn buttons.
            var viewport = Kit.Ui("viewport", c, 0, -300, 250, 100, false);
            popup.secondContent = Kit.Ui("secondContent", viewport.transform, 0, 0, 250, 100, false).GetComponent<RectTransform>();
            // In each bar the last icon listed is the one passed to Kit.Lock.
            popup.colorIcons = Bar(root, popup, "colorIcons", "ChangeColor", "color_1", "color_2", "color_-1");
            var stickers1 = Bar(root, popup, "stickerIcons1", "AddDecoration1", "sticker1_1", "sticker1_2", "sticker1_0");
            var stickers2 = Bar(root, popup, "stickerIcons2", "AddDecoration2", "sticker2_1", "sticker2_2", "sticker2_0");
            popup.barIcons = new[] { popup.colorIcons, stickers1, stickers2 };
            for (int i = 0; i < 3; i++)
            {
                // Three tabs at x 400 and y 150, 50 and -50; each shows its own bar.
                Kit.Button("tab" + i, c, 400, 150 - 100 * i, popup, "ShowSecondBar", popup.barIcons[i]);
            }
            // Both turn buttons pass the second content they page.
            Kit.Button("TurnLeft", c, -200, -300, popup, "TurnLeft", popup.secondContent);
            Kit.Button("TurnRight", c, 200, -300, popup, "TurnRight", popup.secondContent);
            Kit.Button("ClearAll", c, 400, -170, popup, "ClearAll");
            Kit.Button("OK", c, 400, -300, popup, "OnClickOK");
            return popup.gameObject;
        }

        /// <summary>A bar of icons, parked off the screen; each icon calls popup.method(icon).</summary>
        static RectTransform Bar(Transform root, Object popup, string name, string method, params string[] icons)
        {
            // The bar is 110 wide per icon and parked off screen.
            var bar = Kit.Ui(name, root, 2000, 2000, 110 * icons.Length, 100, false);
            for (int i = 0; i < icons.Length; i++)
            {
                // The icons are centred on the bar: with three, x is -110, 0 and 110.
                var icon = Kit.Ui(icons[i], bar.transform, 110 * i - 55 * (icons.Length - 1), 0);
                var button = icon.AddComponent<ToolIconButton>();
                Kit.Wire(button.onClickEvent, popup, method, icon);
                if (i == icons.Length - 1) Kit.Lock(button);
                // Each icon shows an 80 x 80 texture named after it, so Show reports the icon's
                // name.
                var texture = new Texture2D(80, 80);
                texture.name = icons[i];
                var image = Kit.Ui("Icon", icon.transform, 0, 0, 80, 80).GetComponent<Image>();
                image.sprite = Sprite.Create(texture, new Rect(0, 0, 80, 80), Vector2.one * 0.5f);
                image.raycastTarget = false;
            }
            bar.SetActive(false);
            return bar.GetComponent<RectTransform>();
        }

        public static GameObject PhotoPopUp()
        {
            var popup = Root<PhotoPopUp>("PhotoPopUp");
            // A 300 x 300 RawImage for the photo, with the close button below it.
            popup.photo = Kit.Ui("photo", popup.container, 0, 20, 300, 300, false).AddComponent<RawImage>();
            Kit.Button("Close", popup.container, 0, -160, popup, "Close");
            return popup.gameObject;
        }
    }
}
