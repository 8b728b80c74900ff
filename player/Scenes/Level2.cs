/*
 * Builds the hair salon level in code. A page manager gets a view and a full-screen UI controller.
 * Two girls are built with wet hair, dirt, foam, bubbles and hair styles. A bottom bar holds three
 * tool pages: two shampoo bottles, a shower and a drier. A right-hand bar has style and colour
 * tabs, and each tab calls ShowSecondBar on the UI with its own parked icon bar. Events are tied
 * by method name through Kit.Wire.
 */
using DG.CustomAnimation;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// The hair salon: two girls off screen, the bench of shampoo bottles, shower and drier (three
    /// pages of the first bar) and the second bar of style and colour icons.
    /// </summary>
    public static class Level2
    {
        public static void Build()
        {
            var page = Kit.Add<HairPageManager>("HairPageManager");
            var view = Kit.Add<HairViewController>("view", page.transform);
            // Unlike the spa, the UI controller here sits on a 1024 x 768 root of its own rather
            // than under the page.
            var ui = Kit.Ui("ui", null, 0, 0, 1024, 768, false).AddComponent<HairUIController>();
            page.viewController = view;
            page.uiController = ui;
            page.successSmallParticle = Kit.Add<Particle2DSystem>("successSmallParticle", page.transform);

            // Each girl's foam check is handed back through the out parameter, straight into the
            // view's field.
            view.model1 = Girl("model1", view, 1, -7.73f, out view.foamCheck1);
            view.model2 = Girl("model2", view, 2, 6.62f, out view.foamCheck2);
            view.hair = Kit.Sprite("hair", view.transform).GetComponent<SpriteRenderer>();
            view.hairParticle = Kit.Add<Particle2DSystem>("hairParticle", view.transform);

            // The first bar sits at the bottom edge, hidden below it until a girl is picked.
            var bottom = Kit.Ui("bottom", ui.transform, 0, -384, 1024, 0, false).transform;
            // The bar hangs 286 below the bottom anchor at y -384, off screen, and holds three 700
            // x 180 pages.
            ui.firstBar = Rt(Kit.Ui("firstBar", bottom, 0, -286, 700, 180, false));
            var bottles = Kit.Ui("page1", ui.firstBar, 0, 0, 700, 180, false).transform;
            view.bottleTool1 = Tool<FoamTool>("bottleTool1", bottles, -120);
            view.bottleTool2 = Tool<FoamTool>("bottleTool2", bottles, 120);
            var shower = Tool<FoamCleanTool>("shower", Kit.Ui("page2", ui.firstBar, 0, 0, 700, 180, false).transform, 0);
            view.drierTool = Tool<CollisionTriggerTool>("drierTool", Kit.Ui("page3", ui.firstBar, 0, 0, 700, 180, false).transform, 0);
            // The drier has one collider slot, left empty here.
            view.drierTool.colliders = new Collider2D[1];

            // One 1 x 1 texture named "foam" is shared; each bottle gets its own sprite cut from
            // it.
            var foam = new Texture2D(1, 1);
            foam.name = "foam";
            foreach (var bottle in new[] { view.bottleTool1, view.bottleTool2 })
            {
                bottle.foamSprite = Sprite.Create(foam, new Rect(0, 0, 1, 1), Vector2.one * 0.5f);
                Kit.Wire(bottle.onBeginDrag, view, "OnStartBubbleHand");
                Kit.Wire(bottle.onEndDrag, view, "OnEndBubbleHand");
                Kit.Wire(bottle.onComplete, view, "AddFoamOver");
            }
            Kit.Lock(view.bottleTool2);
            // The shower's foamTool field is set to the first bottle.
            shower.foamTool = view.bottleTool1;
            Kit.Wire(shower.onComplete, view, "FoamCleanOver");
            Kit.Wire(view.drierTool.onHover, view, "OnHoverHairWaterDrier");

            // The second bar slides in from the right: two tabs with their ticks, and the content
            // that holds the chosen tab's icons.
            var right = Kit.Ui("right", ui.transform, 400, 0, 0, 768, false).transform;
            // The anchor is at x 400 and the bar 323 beyond it, at 723, off the right of a
            // 1024-wide screen.
            ui.secondBar = Rt(Kit.Ui("secondBar", right, 323, 0, 200, 700, false));
            var styleTab = Kit.Ui("styleTab", ui.secondBar, 0, 280, 160, 100).AddComponent<Toggle>();
            var colorTab = Kit.Ui("colorTab", ui.secondBar, 0, 160, 160, 100).AddComponent<Toggle>();
            ui.m_SecondContent = Rt(Kit.Ui("content", ui.secondBar, 0, -100, 200, 400, false));
            // The ticks are in tab order: style first, then colour.
            ui.benchOkArray = new[] { Tick(styleTab.transform), Tick(colorTab.transform) };
            var styles = Icons("styles", ui, view, "OnSelectHairStyle", "hairstyle_");
            var colors = Icons("colors", ui, view, "OnSelectHairColor", "haircolor_");
            Kit.Wire(styleTab.onValueChanged, ui, "ShowSecondBar", styles);
            Kit.Wire(colorTab.onValueChanged, ui, "ShowSecondBar", colors);
            ui.barIcons = new[] { styles, colors };

            var hand = Kit.Ui("handTip", ui.transform, 0, 0, 100, 100, false);
            Kit.Ui("hand", hand.transform, 0, 0, 100, 100).GetComponent<Image>().raycastTarget = false;
            hand.SetActive(false);
            ui.handTip = Rt(hand);

            ui.backBtn = Rt(Kit.Button("backBtn", ui.transform, -450, 320, view, "BackToSelectGirl"));
            ui.okBtn = Rt(Kit.Button("okBtn", ui.transform, 450, 200, page, "BackToMap"));
            ui.mapBtn = Rt(Kit.Button("mapBtn", ui.transform, -450, 200, page, "BackToMap"));
            ui.backBtn.gameObject.SetActive(false);
            ui.okBtn.gameObject.SetActive(false);
        }

        /// <summary>A girl off screen at x: her touch, arrow, head, wet hair, dirt, foam, bubbles and styles.</summary>
        static Transform Girl(string name, HairViewController view, int id, float x, out ScribbleCheckData check)
        {
            var girl = Kit.Go(name, view.transform, x, -1.1f).transform;
            girl.localScale = Vector3.one * 0.8f;
            // A touch area 2 wide and 6 tall is centred on the girl's feet.
            Kit.Touch("Touch", girl, 0, 0, 2, 6, view, "OnSelectGirl", id);
            Kit.Sprite("Arrow", girl, 0, 3.3f);
            Kit.Go("head", girl, 0, 2.4f);
            var water = Kit.Sprite("water", girl, 0, 2.6f, 2, 1.6f).GetComponent<SpriteRenderer>();
            // Alpha 0: the wet hair starts fully see-through.
            water.color = new Color(1, 1, 1, 0);
            Kit.Sprite("dirty", girl, 0, 2.6f);
            Kit.Go("foamContainer", girl, 0, 2.6f);
            var bubbles = Kit.Add<Particle2DSystem>("bubbles", girl, 0, 2.6f);
            bubbles.loop = true;
            check = Kit.Add<ScribbleCheckData>("foamCheck", girl, 0, 2.6f);
            // Five foam check points: four corners 0.6 across and 0.4 up or down, and the centre.
            check.points = new[] { new Vector2(-0.6f, 0.4f), new Vector2(0.6f, 0.4f), new Vector2(0, 0), new Vector2(-0.6f, -0.4f), new Vector2(0.6f, -0.4f) };

            var styles = Kit.Go("HairStyleContainer", girl, 0, 2.4f).transform;
            var style1 = Kit.Go("hair_1", styles).transform;
            Kit.Sprite("h", style1);
            Kit.Sprite("q", style1);
            // The first style is shown and the second starts hidden.
            Kit.Sprite("hair_2", styles).SetActive(false);
            return girl;
        }

        /// <summary>A bench tool: a UI object dragged into the scene.</summary>
        static T Tool<T>(string name, Transform parent, float x) where T : BaseTool
        {
            var go = Kit.Ui(name, parent, x, 0, 120, 150);
            // UGUIDrag is added before the tool; the tool's drager field is not set here.
            go.AddComponent<UGUIDrag>();
            return go.AddComponent<T>();
        }

        static RectTransform Tick(Transform tab)
        {
            var tick = Kit.Ui("ok", tab, 60, 30, 40, 40);
            tick.GetComponent<Image>().raycastTarget = false;
            // Scale zero keeps the tick hidden; it does not catch raycasts.
            tick.transform.localScale = Vector3.zero;
            return Rt(tick);
        }

        /// <summary>An icon bar parked under the UI controller; icon "prefix_N" calls view.method(icon).</summary>
        static RectTransform Icons(string name, HairUIController ui, HairViewController view, string method, string prefix)
        {
            // The bar is parked at (2000, 2000) and made inactive below, so it is out of sight
            // until it is shown.
            var bar = Kit.Ui(name, ui.transform, 2000, 2000, 200, 300, false);
            for (int i = 1; i <= 2; i++)
            {
                // Two icons, at y 50 and -60; each passes itself to the view method.
                var icon = Kit.Ui(prefix + i, bar.transform, 0, 160 - i * 110, 120, 100);
                var button = icon.AddComponent<ToolIconButton>();
                Kit.Wire(button.onClickEvent, view, method, icon);
                // The second icon of each bar is passed to Kit.Lock.
                if (i == 2) Kit.Lock(button);
            }
            bar.SetActive(false);
            return Rt(bar);
        }

        static RectTransform Rt(GameObject go)
        {
            return go.GetComponent<RectTransform>();
        }
    }
}
