using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// The popup prefabs: a full-screen layer that takes the taps, and a container with the buttons.
    /// </summary>
    public static partial class Popups
    {
        public static GameObject RateUsPopUp()
        {
            var popup = Root<BubbleUniversal.RateUsPopUp>("RateUsPopUp");
            Kit.Button("Rate", popup.container, -120, 0, popup, "Rate");
            Kit.Button("Later", popup.container, 120, 0, popup, "Later");
            return popup.gameObject;
        }

        public static GameObject IapPopUp()
        {
            var popup = Root<IapPopUp>("IapPopUp");
            Kit.Button("Buy", popup.container, -120, 0, popup, "Buy");
            Kit.Button("Close", popup.container, 120, 0, popup, "Close");
            return popup.gameObject;
        }

        /// <summary>A popup's root, scaled like the canvas, with its container.</summary>
        public static T Root<T>(string name) where T : BasePopUp
        {
            var root = Kit.Ui(name, null, 0, 0, 1024, 768);
            root.transform.SetParent(null, false);
            root.transform.localScale = Vector3.one * 0.01f;
            root.transform.localPosition = Vector3.zero;
            root.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
            var popup = root.AddComponent<T>();
            popup.container = Kit.Ui("container", root.transform, 0, 0, 600, 400).transform;
            return popup;
        }
    }
}
