using DG.Tweening;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Level7, the memory game: the board (slides in from x -6.5) shows the target outfit and a mark
    /// per slot; the girl is dressed from the bench's groups, whose icon lists are cloned from the
    /// templates under the UI controller; OK judges the picks.
    /// </summary>
    public static class Level7
    {
        // Bench children in the order the view reads them, with their icon templates and sizes.
        static readonly string[] s_groups = { "dress", "shirt", "pant", "shoe", "sock", "necklace" };
        static readonly string[] s_templates =
        {
            "DressupDressIcons", "DressupJacketIcons", "DressupPantIcons", "DressupShoeIcons", "DressupSocksIcons", "DressupNecklaceIcons",
        };
        static readonly int[] s_counts = { 10, 10, 12, 12, 12, 10 };

        public static void Build()
        {
            var page = Kit.Add<MemoryPageManager>("MemoryPageManager");
            var view = Kit.Add<MemoryViewController>("view", page.transform);
            var ui = Kit.Ui("MemoryUI", null, 0, 0, 1024, 768, false).AddComponent<MemoryUIController>();
            page.viewController = view;
            page.uiController = ui;
            view.uiController = ui;
            page.successParticle = Kit.Add<Particle2DSystem>("successParticle", page.transform);
            page.selectionSparkleParticle = Kit.Add<Particle2DSystem>("selectionSparkleParticle", page.transform);
            view.endLevelParticle = Kit.Add<Particle2DSystem>("endLevelParticle", view.transform);

            // The world: the board with the girl's place on it and a mark per slot, and the dressing place.
            view.backBoard = Kit.Sprite("backBoard", view.transform, -6.5f).GetComponent<SpriteRenderer>();
            view.container = Kit.Go("container", view.transform).transform;
            var model = Kit.Add<NormalModel>("model", view.container);
            model.hair = Slot("hair", model);
            model.dress = Slot("dress", model);
            model.shirt = Slot("shirt", model);
            model.pant = Slot("pant", model);
            model.sock = Slot("sock", model);
            model.shoe = Slot("shoe", model);
            model.necklace = Slot("necklace", model);
            view.model = model;

            view.shirtBtn = Mark("shirtBtn", view.backBoard.transform, 2.5f);
            view.pantBtn = Mark("pantBtn", view.backBoard.transform, 1.5f);
            view.dressBtn = Mark("dressBtn", view.backBoard.transform, 0.5f);
            view.necklaceBtn = Mark("necklaceBtn", view.backBoard.transform, -0.5f);
            view.sockBtn = Mark("sockBtn", view.backBoard.transform, -1.5f);
            view.shoeBtn = Mark("shoeBtn", view.backBoard.transform, -2.5f);
            view.rightSp = Mark("right");
            view.wrongSp = Mark("wrong");

            // The banners: welcome, level up and one per level; try again.
            var text = Kit.Go("textBoard", view.transform, 0, 1);
            var start = Kit.Sprite("start", text.transform);
            Kit.Sprite("welcome", start.transform);
            Kit.Sprite("levelup", start.transform);
            var level = Kit.Go("level", start.transform);
            for (int i = 1; i <= 7; i++)
            {
                Kit.Sprite(i.ToString(), level.transform);
            }
            Kit.Sprite("tryagin", text.transform);
            text.SetActive(false);
            view.textBoard = text.transform;

            // The bench sits at the right edge and slides in from x 330; one group a slot, each with its OK marker.
            var bench = Kit.Ui("bench", Kit.Go("benchRoot", Kit.Canvas, 450).transform, 330, 0, 131, 768, false);
            bench.AddComponent<UnityEngine.UI.ToggleGroup>();
            view.bench = bench.GetComponent<RectTransform>();
            foreach (string group in s_groups)
            {
                var button = Kit.Ui(group, bench.transform, -65.5f, 0, 100, 100);
                button.AddComponent<UITouchScale>();
                Kit.Ui("OK", button.transform, 40, 40, 30, 30).SetActive(false);
                button.SetActive(false);
            }

            // The item lists' templates: child id-1 is item id, parked off screen.
            for (int t = 0; t < s_templates.Length; t++)
            {
                var template = Kit.Ui(s_templates[t], ui.transform, 2000, 2000, 131, 132, false);
                for (int id = 1; id <= s_counts[t]; id++)
                {
                    var icon = Kit.Ui(id.ToString(), template.transform, 0, 0, 131, 132);
                    icon.AddComponent<ToolIconButton>();
                    Kit.Ui("Icon", icon.transform, 0, 0, 120, 120);
                }
                template.SetActive(false);
            }

            // The shown list slides down in the second bar, left of the bench.
            ui.secondBar = Kit.Ui("secondBar", ui.transform, 200, 0, 131, 768, false).GetComponent<RectTransform>();
            ui.m_SecondContent = Kit.Ui("m_SecondContent", ui.secondBar, 0, 0, 131, 0, false).GetComponent<RectTransform>();

            // The map button drops in from above the top edge; OK grows in each time it is shown.
            var top = Kit.Go("top", ui.transform, 0, 384);
            ui.mapBtn = Kit.Button("mapBtn", top.transform, -450, 100, page, "BackToMap").GetComponent<RectTransform>();
            var ok = Kit.Button("okBtn", ui.transform, -420, -300, ui, "OnClickMenuOK");
            ok.AddComponent<ShowClip>();
            ok.transform.localScale = Vector3.zero;
            ok.SetActive(false);
            ui.okBtn = ok.GetComponent<RectTransform>();
        }

        static SpriteRenderer Slot(string name, NormalModel model)
        {
            var slot = Kit.Sprite(name, model.transform).GetComponent<SpriteRenderer>();
            slot.gameObject.SetActive(false);
            return slot;
        }

        /// <summary>A slot's mark on the board: its icon, the result sprite and the flash.</summary>
        static Transform Mark(string name, Transform board, float y)
        {
            var mark = Kit.Go(name, board, 2.5f, y);
            Kit.Sprite("icon", mark.transform);
            Kit.Sprite("result", mark.transform);
            Kit.Add<Particle2DSystem>("flash", mark.transform);
            return mark.transform;
        }

        static Sprite Mark(string name)
        {
            var texture = new Texture2D(4, 4);
            texture.name = name;
            return Sprite.Create(texture, new Rect(0, 0, 4, 4), Vector2.one * 0.5f);
        }
    }

    /// <summary>
    /// The OK button's show animation (a clip on the prefab, not a script): the controller hides it
    /// at scale 0, and it grows in each time it is shown.
    /// </summary>
    public class ShowClip : MonoBehaviour
    {
        void OnEnable()
        {
            transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        }
    }
}
