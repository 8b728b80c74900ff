using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// Level4, dress-up: the two girls in the view's Container, and the bench with a tab for each of
    /// the six outfit kinds (its tick mark inside), the tab's icon bar, and the back, OK and map buttons.
    /// </summary>
    public static class Level4
    {
        // Tab k shows bar k and voices lv4/k+1; bar k's icons call the view's step k with themselves.
        static readonly string[] s_steps = { "ChangeDress", "ChangeJacket", "ChangePant", "ChangeShoes", "ChangeSocks", "ChangeNecklace" };
        static readonly string[][] s_items =
        {
            new[] { "dress_1", "dress_3", "dress_7" },
            new[] { "jacket_1", "jacket_2" },
            new[] { "pant_1", "pant_2" },
            new[] { "shoes_1", "shoes_2" },
            new[] { "socks_1", "socks_2" },
            new[] { "necklace_1", "necklace_2" },
        };

        public static void Build()
        {
            var page = Kit.Add<DressPageManager>("DressPageManager");
            var view = Kit.Add<DressViewController>("view", page.transform);
            page.viewController = view;
            page.successSmallParticle = Kit.Add<Particle2DSystem>("successSmallParticle", page.transform);

            // The girls stand at x -5.41 and -1.7 of the container (y -6.75, half size) once ShowModels
            // has brought them in from the left; the container puts them either side of the centre.
            var container = Kit.Go("Container", view.transform, 3.555f, 6.75f).transform;
            Kit.Go("pos1", container, -5.41f, -6.75f);
            Kit.Go("pos2", container, -1.7f, -6.75f);
            view.model1 = Girl("model1", container, 1, view);
            view.model2 = Girl("model2", container, 2, view);

            var ui = Kit.Ui("ui", null, 0, 0, 1024, 768, false).AddComponent<DressUIController>();
            page.uiController = ui;
            // mapBtn waits above the top edge until ShowUI slides it down.
            var top = Kit.Ui("top", ui.transform, 0, 384, 0, 0, false).transform;
            ui.mapBtn = Rect(Kit.Button("mapBtn", top, -440, 100, page, "BackToMap"));
            ui.backBtn = Rect(Kit.Button("backBtn", ui.transform, -440, -300, view, "BackToSelectGirl"));
            ui.okBtn = Rect(Kit.Button("okBtn", ui.transform, 0, -300, page, "BackToMap"));
            ui.backBtn.gameObject.SetActive(false);
            ui.okBtn.gameObject.SetActive(false);

            // The bench rests at x 8 from the right edge (its width in), off screen at 307 until shown.
            var right = Kit.Ui("right", ui.transform, 372, 0, 0, 0, false).transform;
            ui.bench = Rect(Kit.Ui("bench", right, 307, 0, 280, 600));
            var benchGroup = ui.bench.gameObject.AddComponent<ToggleGroup>();
            ui.secondBar = Rect(Kit.Ui("secondBar", ui.bench, -60, 0, 140, 600, false));
            ui.m_SecondContent = Rect(Kit.Ui("content", ui.secondBar, 0, 0, 140, 360, false));

            ui.iconBars = new RectTransform[s_steps.Length];
            ui.benchOkArray = new RectTransform[s_steps.Length];
            for (int k = 0; k < s_steps.Length; k++)
            {
                // The bars wait hidden under the UI controller, where it puts a bar back.
                var bar = Rect(Kit.Ui("bar" + (k + 1), ui.transform, 2000, 2000, 120, 360, false));
                var barGroup = bar.gameObject.AddComponent<ToggleGroup>();
                for (int i = 0; i < s_items[k].Length; i++)
                {
                    var icon = Kit.Ui(s_items[k][i], bar, 0, 120 - i * 120, 100, 100);
                    icon.AddComponent<Toggle>().group = barGroup;
                    var button = icon.AddComponent<ToolIconButton>();
                    Kit.Wire(button.onClickEvent, view, s_steps[k], icon);
                    if (i == s_items[k].Length - 1) Kit.Lock(button);
                }
                bar.gameObject.SetActive(false);
                ui.iconBars[k] = bar;

                var tab = Kit.Button("tab" + (k + 1), ui.bench, 80, 225 - k * 90, ui, "ShowSecondBar", bar);
                tab.AddComponent<Toggle>().group = benchGroup;
                Kit.Wire(tab.GetComponent<UITouchScale>().onTouchClick, ui, "PlayToolVoice", k + 1);
                ui.benchOkArray[k] = Rect(Kit.Ui("ok", tab.transform, 30, 30, 30, 30));
                ui.benchOkArray[k].localScale = Vector3.zero;
            }
        }

        /// <summary>A girl waiting off screen at the left, half size.</summary>
        static ModelController Girl(string name, Transform container, int modelId, DressViewController view)
        {
            var model = Models.Build(name, container, modelId, -12, view);
            model.transform.localPosition = new Vector3(-12, -6.75f, 0);
            model.transform.localScale = Vector3.one * 0.5f;
            return model;
        }

        static RectTransform Rect(GameObject go)
        {
            return go.GetComponent<RectTransform>();
        }
    }
}
