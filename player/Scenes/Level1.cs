/*
 * Builds the spa level in code and wires it together. A page manager gets view and UI controllers
 * as children, and two girls are each built with layers for tan, mask, eye pads, pimples, nose,
 * wrinkles, dark circles and freckles. Six pages of tools sit on a bench below the screen, with a
 * step list on the right, a progress bar and buttons. Each tool's events are tied by method name
 * to the view or the page through Kit.Wire. Every texture is a small white one made by Tex and
 * named so that Show can report it.
 */
using DG.CustomAnimation;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// The spa: two girls to pick, each zoomed to (-1.5, -3.84) at scale 1.4 (her face at world
    /// (-1.5, 1.48)), and a bench of six pages of tools along the bottom; the step list on the right.
    /// </summary>
    public static class Level1
    {
        public static void Build()
        {
            // The page manager is a root object; the view and the UI controller are its children.
            var page = Kit.Add<SpaPageManager>("SpaPageManager");
            var view = Kit.Add<SpaViewController>("view", page.transform);
            var ui = Kit.Add<SpaUIController>("ui", page.transform);
            page.viewController = view;
            page.uiController = ui;
            // These are only path strings; nothing is loaded here.
            page.preloadTextures = new[] { "hairpage/g1/g1body_2.png", "hairpage/g2/g2body_2.png" };
            page.successSmallParticle = Kit.Add<Particle2DSystem>("successSmallParticle", page.transform);
            page.successParticle = Kit.Add<Particle2DSystem>("successParticle", page.transform);

            // Model 1 starts at x -7.73 and model 2 at 6.62. Their ids 1 and 2 go to OnSelectGirl.
            view.model1 = Girl("model1", -7.73f, view, 1);
            view.model2 = Girl("model2", 6.62f, view, 2);
            view.mask1 = Tex("mask1");
            view.mask2 = Tex("mask2");

            // The foam must cover the zoomed face; both bottles share the points.
            var face = Kit.Add<ScribbleCheckData>("faceCheck", null, -1.5f, 1.48f);
            // The centre of the face and four corners 0.45 units out; with coverRadius 0.3 below,
            // each point must have foam near it.
            face.points = new[] { Vector2.zero, new Vector2(-0.45f, 0.45f), new Vector2(0.45f, 0.45f), new Vector2(-0.45f, -0.45f), new Vector2(0.45f, -0.45f) };
            // The foam sprite uses the whole 4 x 4 white texture, with its pivot at the centre.
            var foam = Sprite.Create(Tex("foam"), new Rect(0, 0, 4, 4), Vector2.one * 0.5f);

            // The bench: 110 above the screen's bottom when shown.
            var bottom = Kit.Ui("bottom", null, 0, -384, 1024, 0, false).transform;
            ui.firstBar = Kit.Ui("firstBar", bottom, 0, -286, 1000, 120, false).GetComponent<RectTransform>();
            // The bar starts inactive.
            ui.firstBar.gameObject.SetActive(false);
            var pages = new Transform[6];
            // All six pages fill the same spot at the bar's full size and are named page1 to
            // page6.
            for (int i = 0; i < 6; i++)
            {
                pages[i] = Kit.Ui("page" + (i + 1), ui.firstBar, 0, 0, 1000, 120, false).transform;
            }

            // Page 1: the two foam bottles, then the shower.
            var bubble = Group("Bubble", pages[0]);
            view.bubbleTool1 = Tool<FoamTool>("Tool1", bubble, -100);
            view.bubbleTool2 = Tool<FoamTool>("Tool2", bubble, 100);
            // Both bottles share one sprite, one check and the same two view callbacks.
            foreach (var bottle in new[] { view.bubbleTool1, view.bubbleTool2 })
            {
                bottle.foamSprite = foam;
                bottle.checkData = face;
                bottle.coverRadius = 0.3f;
                Kit.Wire(bottle.onBeginDrag, view, "OnStartBubbleTool");
                Kit.Wire(bottle.onComplete, view, "OnAddBubbleOver");
            }
            Kit.Lock(view.bubbleTool2);
            var shower = Tool<FoamCleanTool>("Shower", Group("Shower", pages[0]), 0);
            // The shower's foamTool field is set to the first bottle.
            shower.foamTool = view.bubbleTool1;
            Kit.Wire(shower.onComplete, view, "OnCleanFoamOver");

            // Page 2: the mask brushes, then the mask shower.
            var masks = Group("Mask", pages[1]);
            view.maskTool1 = Tool<ScribbleTool>("Tool1", masks, -100);
            view.maskTool2 = Tool<ScribbleTool>("Tool2", masks, 100);
            foreach (var brush in new[] { view.maskTool1, view.maskTool2 })
            {
                Kit.Wire(brush.onBeginDrag, view, "OnStartScribble");
                Kit.Wire(brush.onComplete, view, "OnScribbleMaskOver");
            }
            Kit.Lock(view.maskTool2);
            view.showerForMask = Tool<ScribbleCleanTool>("Shower", Group("Shower", pages[1]), 0);
            Kit.Wire(view.showerForMask.onComplete, view, "OnShowerCleanMaskOver");
            // The mask shower also calls OnEnd when a drag ends, not only when it completes.
            Kit.Wire(view.showerForMask.onEndDrag, view, "OnEnd");

            // Page 3: the cucumber pads; the view then shows tool 3 (ChangeNextTool(3)): the pimple
            // tool and the swab together. Tool 2 is an empty slot.
            var pads = Group("EyeMask", pages[2]);
            // The numbers after x are the collider slots and drag-tip slots. Each pad has two
            // collider slots and no tips.
            view.eyeMaskTool1 = Trigger("Pad1", pads, -100, 2, 0, view, "OnEyeMaskToolHoverEye");
            view.eyeMaskTool2 = Trigger("Pad2", pads, 100, 2, 0, view, "OnEyeMaskToolHoverEye");
            Group("None", pages[2]);
            var ance = Group("Ance", pages[2]);
            // Five collider slots, the same as the five pimples a0 to a4 that Girl makes.
            view.anceTool = Trigger("Pimple", ance, -100, 5, 0, view, "OnHoverAnceTool");
            view.swabTool = Trigger("Swab", ance, 100, 5, 0, view, "OnHoverAnceLumpTool");

            // Page 4: nose strips, each named as its strips under heitou.
            var nose = Group("Nose", pages[3]);
            // One collider slot each, at x -150, 0 and 150.
            view.nosePasteTool1 = Trigger("Strip1", nose, -150, 1, 0, view, "OnHoverNose");
            view.nosePasteTool2 = Trigger("Strip2", nose, 0, 1, 0, view, "OnHoverNose");
            view.nosePasteTool3 = Trigger("Strip3", nose, 150, 1, 0, view, "OnHoverNose");

            // Page 5: the steamer and the black-eye pen.
            var steam = Group("Steam", pages[4]);
            // Three tip slots, the same as the three wrinkle lines that Girl gives a tip each.
            view.steamTool = Trigger("Steamer", steam, -100, 1, 3, view, "OnHoverSteamTool");
            Kit.Wire(view.steamTool.onBeginDrag, view, "OnStartSteamTool");
            // Two colliders and two tips, the same as the two dark circles b0 and b1, each with
            // its tip.
            view.cleanBlackEyePenTool = Trigger("Pen", steam, 100, 2, 2, view, "OnHoverBlackEye");
            Kit.Wire(view.cleanBlackEyePenTool.onBeginDrag, view, "OnStartBlackEyePenTool");

            // Page 6: foundation and the tan cream.
            var last = Group("Foundation", pages[5]);
            // One collider slot; Girl makes one freckle sprite.
            view.foundationTool = Trigger("Foundation", last, -100, 1, 0, view, "OnHoverFreckle");
            view.scribbleTanTool = Tool<TanTool>("Tan", last, 100);
            Kit.Wire(view.scribbleTanTool.onComplete, view, "OnEndScribbleTen");

            // The step list on the right, slid in with the bench.
            var right = Kit.Ui("right", null, 412, 0, 0, 0, false).transform;
            ui.secondBar = Kit.Ui("secondBar", right, 183, 0, 100, 644, false).GetComponent<RectTransform>();
            ui.showBar = Kit.Ui("showBar", ui.secondBar, 0, 0, 100, 644, false).GetComponent<RectTransform>();
            // The content the UI slides is the show bar itself.
            ui.m_SecondContent = ui.showBar;
            var steps = ui.showBar.gameObject.AddComponent<ToggleGroup>();
            for (int i = 0; i < 6; i++)
            {
                // Six toggles in one ToggleGroup, from y 250 down to -250 in steps of 100.
                var step = Kit.Ui("step" + (i + 1), ui.showBar, 0, 250 - i * 100, 90, 90);
                step.AddComponent<Toggle>().group = steps;
                // Each step's tick starts at scale zero, so it is not seen.
                Kit.Ui("OK", step.transform, 30, -30, 40, 40).transform.localScale = Vector3.zero;
            }

            // The progress bar sits at the top and starts inactive.
            ui.progressBarBg = Kit.Ui("progressBarBg", null, 0, 320, 300, 30).GetComponent<RectTransform>();
            ui.progressBar = Kit.Ui("progressBar", ui.progressBarBg, 0, 0, 300, 30).GetComponent<Image>();
            ui.progressBarBg.gameObject.SetActive(false);
            // The spa has no icon bars.
            ui.barIcons = new RectTransform[0];

            // The map and OK buttons both call BackToMap on the page. The back and OK buttons
            // share (-330, 320) and both start hidden.
            ui.mapBtn = Kit.Button("mapBtn", null, -450, 320, page, "BackToMap").GetComponent<RectTransform>();
            ui.backBtn = Kit.Button("backBtn", null, -330, 320, view, "BackToSelectGirl").GetComponent<RectTransform>();
            ui.okBtn = Kit.Button("okBtn", null, -330, 320, page, "BackToMap").GetComponent<RectTransform>();
            ui.backBtn.gameObject.SetActive(false);
            ui.okBtn.gameObject.SetActive(false);
        }

        /// <summary>A girl offscreen at x; her face (spa) is 3.8 above her feet.</summary>
        static Transform Girl(string name, float x, SpaViewController view, int id)
        {
            // Feet at y -1.1 and scale 0.8. The spa point, 3.8 up, is at world y -1.1 + 3.8*0.8 =
            // 1.94 before any zoom.
            var g = Kit.Go(name, null, x, -1.1f).transform;
            g.localScale = Vector3.one * 0.8f;
            // A 2 x 3 touch area, 1.5 above the feet, calls OnSelectGirl with this girl's id.
            Kit.Touch("Touch", g, 0, 1.5f, 2, 3, view, "OnSelectGirl", id);
            Kit.Sprite("Arrow", g, 0, 4.8f);
            Kit.Go("head", g, 0, 3.8f);
            var spa = Kit.Go("spa", g, 0, 3.8f).transform;

            // The tan layer is one unit below the spa point. Its main painter has a completion
            // checker.
            var tan = Kit.Go("tan", spa, 0, -1).transform;
            var painter = Kit.Sprite("Painter", tan);
            painter.AddComponent<RenderTexturePainter>();
            painter.AddComponent<PaintCompleteChecker>();
            for (int i = 1; i < 3; i++)
            {
                // Two more painters at x -0.5 and 0.5 paint from 16 x 16 white textures named tan1
                // and tan2.
                Kit.Sprite("Painter" + i, tan, i == 1 ? -0.5f : 0.5f, 0).AddComponent<RenderTexturePainter>().sourceTexture = Tex("tan" + i, 16);
            }
            foreach (string part in new[] { "BottleSequeeze", "Liquid", "Cream" })
            {
                // The cream bottle's parts start hidden.
                Kit.Sprite(part, tan).SetActive(false);
            }

            var mask = Kit.Go("mask", spa).transform;
            Kit.Go("bubblecontainer", mask);
            // The mask layer holds a main painter with a completion checker, a temporary painter
            // and the sunburn sprite.
            var main = Painter("mainPainter", mask);
            main.AddComponent<PaintCompleteChecker>();
            Painter("tempPainter", mask);
            Kit.Sprite("sunburn", mask);

            var eyemask = Kit.Go("eyemask", spa).transform;
            // These collider sprites sit where the pads go, 0.25 either side and 0.2 up.
            Kit.Sprite("colliderLeft", eyemask, -0.25f, 0.2f, 0.3f, 0.15f);
            Kit.Sprite("colliderRight", eyemask, 0.25f, 0.2f, 0.3f, 0.15f);
            foreach (string side in new[] { "left", "right" })
            {
                // Each pad has its collider and SpriteTouch turned off, a hidden hint, and starts
                // inactive itself.
                var pad = Kit.Sprite(side, eyemask, side == "left" ? -0.25f : 0.25f, 0.2f, 0.3f, 0.15f);
                pad.GetComponent<BoxCollider2D>().enabled = false;
                pad.AddComponent<SpriteTouch>().enabled = false;
                Kit.Sprite("hint", pad.transform).SetActive(false);
                pad.SetActive(false);
            }
            Kit.Sprite("redeyes", eyemask, 0, 0.2f);

            // Pimples on the cheeks and chin; each lump under the same name shows once its pimple goes.
            var spots = Kit.Go("ance", spa).transform;
            var lumps = Kit.Go("ance_lump", spa).transform;
            float[] px = { -0.4f, 0.4f, -0.3f, 0.3f, 0 };
            float[] py = { -0.2f, -0.2f, -0.38f, -0.38f, -0.5f };
            for (int i = 0; i < 5; i++)
            {
                // Pimples and lumps share the names a0 to a4 and the same positions. Lumps and
                // their ointment start hidden.
                Kit.Sprite("a" + i, spots, px[i], py[i], 0.12f, 0.12f);
                var lump = Kit.Sprite("a" + i, lumps, px[i], py[i], 0.12f, 0.12f);
                Kit.Sprite("ointment", lump.transform).SetActive(false);
                lump.SetActive(false);
            }

            // Each strip child carries two hidden sprites named "1" and "2". Its name, Strip1 to
            // Strip3, is the same as a nose tool's.
            var heitou = Kit.Sprite("heitou", spa, 0, -0.05f, 0.15f, 0.2f).transform;
            for (int i = 1; i < 4; i++)
            {
                var strip = Kit.Go("Strip" + i, heitou).transform;
                Kit.Sprite("1", strip).SetActive(false);
                Kit.Sprite("2", strip).SetActive(false);
            }

            var wrinkle = Kit.Go("wrinkle", spa, 0, 0.45f);
            // One 0.8 x 0.2 collider spans the three lines at x -0.25, 0 and 0.25.
            wrinkle.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.2f);
            for (int i = 0; i < 3; i++)
            {
                var line = Kit.Sprite("w" + i, wrinkle.transform, (i - 1) * 0.25f, 0);
                Kit.Sprite("tip", line.transform).SetActive(false);
            }

            var blackeye = Kit.Go("blackeye", spa).transform;
            for (int i = 0; i < 2; i++)
            {
                // Two dark circles at x -0.25 and 0.25, each with a hidden tip.
                var circle = Kit.Sprite("b" + i, blackeye, i == 0 ? -0.25f : 0.25f, 0.05f, 0.3f, 0.1f);
                Kit.Sprite("tip", circle.transform).SetActive(false);
            }

            Kit.Sprite("freckle", spa, 0, -0.22f, 0.4f, 0.1f);
            return g;
        }

        /// <summary>A painter over the face, 1.2 units square, its brush a fifth of that.</summary>
        static GameObject Painter(string name, Transform parent)
        {
            var go = Kit.Sprite(name, parent);
            var painter = go.AddComponent<RenderTexturePainter>();
            // 120 pixels across 1.2 units is 100 pixels a unit, and 24 pixels is a fifth of the
            // width.
            painter.canvasWidth = 120;
            painter.canvasHeight = 120;
            painter.brushSize = 24;
            return go;
        }

        static Transform Group(string name, Transform page)
        {
            // A group is as large as its page.
            return Kit.Ui(name, page, 0, 0, 1000, 120, false).transform;
        }

        /// <summary>A bench tool: a UI icon dragged by its UGUIDrag.</summary>
        static T Tool<T>(string name, Transform parent, float x) where T : BaseTool
        {
            var go = Kit.Ui(name, parent, x, 0, 80, 80);
            var tool = go.AddComponent<T>();
            // Each tool is an 80 x 80 icon, and its UGUIDrag is stored as the tool's drager.
            tool.drager = go.AddComponent<UGUIDrag>();
            return tool;
        }

        /// <summary>A collision tool with the collider and hint slots the view fills, hover wired.</summary>
        static CollisionTriggerTool Trigger(string name, Transform parent, float x, int colliders, int tips, Object view, string onHover)
        {
            var tool = Tool<CollisionTriggerTool>(name, parent, x);
            // The arrays are only sized here; their entries stay null.
            tool.colliders = new Collider2D[colliders];
            tool.draggingTips = new Transform[tips];
            Kit.Wire(tool.onHover, view, onHover);
            return tool;
        }

        /// <summary>An opaque white texture, as an inspector asset.</summary>
        static Texture2D Tex(string name, int size = 4)
        {
            var tex = new Texture2D(size, size);
            var pixels = new Color[size * size];
            // Every pixel is white. Apply pushes them to the texture, and the name is what Name in
            // Runner prints for a sprite made from it.
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Color.white;
            }
            tex.SetPixels(pixels);
            tex.Apply();
            tex.name = name;
            return tex;
        }
    }
}
