using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// The photo booth: the two girls come in from the left, the coin slides in on the right, drops
    /// into the slot and wakes the camera button; each photo flies to a markup button.
    /// </summary>
    public static class Level5
    {
        public static void Build()
        {
            var page = Kit.Add<CameraPageManager>("CameraPageManager");
            var view = Kit.Add<CameraViewController>("view", page.transform);
            page.viewController = view;

            // The girls slide in to x -4.79 and -2.75; the photo frames them, 350 x 600 pixels.
            view.model1 = Models.Build("model1", view.transform, 1, -9.5f, null);
            view.model2 = Models.Build("model2", view.transform, 2, -7.5f, null);
            view.lbPos = Kit.Go("lbPos", view.transform, -5, -3).transform;
            view.rtPos = Kit.Go("rtPos", view.transform, -1.5f, 3).transform;

            // The booth's machine: the coin starts off-screen and slides in to (2.18, 0.97).
            var machine = Kit.Go("machine", view.transform, 2.5f, 0).transform;
            var slot = Kit.Sprite("slot", machine, -2.06f, 0.97f, 1, 1);
            view.slotPos = slot.transform;
            var coin = Kit.Sprite("coin", machine, 5, 0.97f, 0.8f, 0.8f);
            view.coinTool = coin.AddComponent<SpriteDrag>();
            view.coinTool.backToStartOnEnd = true;
            var trigger = coin.AddComponent<SpriteCollisionTriggerTool>();
            trigger.hoverCollider2D = slot.GetComponent<BoxCollider2D>();
            Kit.Wire(trigger.onHover, view, "CoinHoverSlot");
            var cameraBtn = Kit.Touch("cameraBtn", machine, -0.5f, -1.5f, 1, 1, view, "TakePhoto");
            view.cameraBtn = cameraBtn.GetComponent<SpriteTouch>();
            Kit.Sprite("light", cameraBtn.transform).SetActive(false);

            // The photo spins in at the centre; the marks light up on the markup buttons.
            view.photoLayer = Kit.Ui("photoLayer", null, 0, 0, 311, 311, false).GetComponent<RectTransform>();
            view.photoLayer.localScale = Vector3.zero;
            view.pic = Kit.Ui("pic", view.photoLayer, 0, 0, 311, 311, false).AddComponent<RawImage>();
            view.pic.raycastTarget = false;
            view.markupButtons = new RectTransform[4];
            for (int i = 0; i < 4; i++)
            {
                var button = Kit.Ui("markup" + i, null, 120 * i, -300, 100, 100);
                Kit.Ui("mark", button.transform, 0, 0, 80, 80).SetActive(false);
                view.markupButtons[i] = button.GetComponent<RectTransform>();
            }

            // The OK comes up from below the screen when the design opens; both go back to the map.
            var bottom = Kit.Ui("bottom", null, 0, -384, 1024, 0, false).transform;
            view.buttonContainer = Kit.Ui("buttonContainer", bottom, 400, -100, 100, 100, false).GetComponent<RectTransform>();
            view.okBtn = Kit.Button("okBtn", view.buttonContainer, 0, 0, page, "BackToMap").GetComponent<RectTransform>();
            Kit.Button("mapBtn", null, -450, 320, page, "BackToMap");

            view.handTip = Kit.Ui("handTip", null, 0, 0, 80, 80, false).GetComponent<RectTransform>();
            Kit.Ui("hand", view.handTip, 0, 0, 80, 80).GetComponent<Image>().raycastTarget = false;
            view.handTip.gameObject.SetActive(false);
        }
    }
}
