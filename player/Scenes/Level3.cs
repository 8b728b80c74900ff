using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// Makeup: the two girls in the view's Container, the bench on the right with a tab per tool
    /// (each with its tick) and zoom, the second bar that takes the tool's icon bar, and the menu.
    /// </summary>
    public static class Level3
    {
        // The tools in bench order: the view's handler, the icons' name, the tool voice.
        static readonly string[] s_tools = { "Eyebrow", "Eyes", "Eyeshadow", "Blush", "Lip" };

        public static void Build()
        {
            var page = Kit.Add<MakeupPageManager>("MakeupPageManager");
            var view = Kit.Add<MakeupViewController>("view", page.transform);
            page.viewController = view;
            page.successSmallParticle = Kit.Add<Particle2DSystem>("successSmallParticle", page.transform);

            // The girls stand off screen to the right until ShowModels brings them in; a pick moves
            // one to (-10.45, -20) at scale 1.2 and a zoom puts her at zero: the holder frames both.
            var container = Kit.Go("Container", view.transform);
            view.container = container.transform;
            Kit.Go("pos1", container.transform, -0.46f, -0.5f);
            Kit.Go("pos2", container.transform, 0.46f, -0.5f);
            var girls = Kit.Go("girls", container.transform, 0.89f, 1.2f);
            girls.transform.localScale = Vector3.one * 0.25f;
            view.model1 = Girl(girls.transform, 1, view);
            view.model2 = Girl(girls.transform, 2, view);

            var ui = Kit.Ui("ui", null, 0, 0, 1024, 768, false).AddComponent<MakeupUIController>();
            page.uiController = ui;
            var top = Kit.Ui("top", ui.transform, 0, 384, 0, 0, false);
            ui.mapBtn = Rect(Kit.Button("mapBtn", top.transform, -450, 100, page, "BackToMap"));
            ui.backBtn = Rect(Kit.Button("backBtn", ui.transform, -430, -310, view, "BackToSelectGirl"));
            ui.okBtn = Rect(Kit.Button("okBtn", ui.transform, 0, -300, page, "BackToMap"));
            ui.backBtn.gameObject.SetActive(false);
            ui.okBtn.gameObject.SetActive(false);

            // The bench is shown at x 8 and hidden at x 307 from its right-side anchor.
            var right = Kit.Ui("right", ui.transform, 400, 0, 0, 0, false);
            ui.bench = Rect(Kit.Ui("bench", right.transform, 307, 0, 120, 760));
            var benchGroup = ui.bench.gameObject.AddComponent<ToggleGroup>();
            Kit.Button("zoomIn", ui.bench, 0, 320, view, "ZoomIn");
            Kit.Button("zoomOut", ui.bench, 0, 210, view, "ZoomOut");
            ui.secondBar = Rect(Kit.Ui("secondBar", ui.bench, -130, 0, 120, 400, false));
            ui.m_SecondContent = Rect(Kit.Ui("content", ui.secondBar, 0, 0, 120, 0, false));

            ui.iconBars = new RectTransform[s_tools.Length];
            ui.benchOkArray = new RectTransform[s_tools.Length];
            for (int i = 0; i < s_tools.Length; i++)
            {
                // A bar waits inactive, parked on the ui, as ShowSecondBar leaves the old one.
                var bar = Rect(Kit.Ui(s_tools[i].ToLower() + "Bar", ui.transform, 2000, 2000, 120, 360));
                var barGroup = bar.gameObject.AddComponent<ToggleGroup>();
                for (int n = 1; n <= 3; n++)
                {
                    var icon = Kit.Ui(s_tools[i].ToLower() + "_" + n, bar, 0, 240 - 120 * n);
                    icon.AddComponent<Toggle>().group = barGroup;
                    var button = icon.AddComponent<ToolIconButton>();
                    Kit.Wire(button.onClickEvent, view, "Change" + s_tools[i], icon);
                    if (n == 3) Kit.Lock(button);
                }
                bar.gameObject.SetActive(false);
                ui.iconBars[i] = bar;

                var tab = Kit.Button(s_tools[i].ToLower(), ui.bench, 0, 100 - 110 * i, ui, "ShowSecondBar", bar);
                tab.AddComponent<Toggle>().group = benchGroup;
                Kit.Wire(tab.GetComponent<UITouchScale>().onTouchClick, ui, "PlayToolVoice", i + 1);
                ui.benchOkArray[i] = Rect(Kit.Ui("ok", tab.transform, 35, 35, 30, 30, false));
                ui.benchOkArray[i].localScale = Vector3.zero;
            }
        }

        static ModelController Girl(Transform parent, int modelId, MakeupViewController view)
        {
            var model = Models.Build("model" + modelId, parent, modelId, 25, view);
            model.transform.localPosition = new Vector3(25, -6.75f, 0);
            model.transform.localScale = Vector3.one * 0.5f;
            return model;
        }

        static RectTransform Rect(GameObject go)
        {
            return go.GetComponent<RectTransform>();
        }
    }
}
