/*
 * Runs the salon scene. Two models slide in, and the one the player taps moves to the work spot
 * while that model's child objects are bound to the shared tools. The steps run in order: foam
 * from a bottle, a rinse, drying by holding the drier over the hair, then hairstyle and colour
 * picks that set STEP_1 and STEP_2 and write into the ModelController records. Each finished step
 * hooks the tool's drag-return event, so the bench pages forward only once the tool has gone back.
 * BackToSelectGirl returns the model and re-enables only models not yet chosen.
 */
using DG.CustomAnimation;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HairViewController : BaseView
{
    public Transform model;
    public Transform model1;
    public Transform model2;

    public Particle2DSystem hairParticle;

    /// <summary>
    /// m_isSelected blocks taps while a model is in use; the per-model flags stay set, so each
    /// model can be chosen only once.
    /// </summary>
    bool m_isSelected = false;
    bool m_isSelectedModel1 = false;
    bool m_isSelectedModel2 = false;

    [Header("洗发水")]
    public SpriteRenderer hair;
    public SpriteRenderer hairWater;
    public Transform dirty;
    public FoamTool bottleTool1;
    public FoamTool bottleTool2;
    public ScribbleCheckData foamCheck1;
    public ScribbleCheckData foamCheck2;
    public RectTransform bubbleBottleTool;
    public Particle2DSystem bubbleParticle;
    /// <summary>
    /// Both foam flags must be true before the rinse counts as finished; LoadModelData clears them
    /// for each model.
    /// </summary>
    bool m_isAddFoamOver = false;
    bool m_isFoamCleanOver = false;

    [Header("吹风机")]
    public CollisionTriggerTool drierTool;
    /// <summary>
    /// Counts drier hover calls; the hair counts as dry once the count passes 100.
    /// </summary>
    int m_drierHoverCount = 0;
    bool m_drierOver = false;

    [Header("发型梳子")]
    public Transform hairStyleContainer;
    /// <summary>
    /// Style and colour indices start at 1; style n is child n-1 of the hair style container.
    /// </summary>
    int newHairStyle = 1, hairColorIdx = 1;

    public void Init()
    {

    }

    public void ShowModels()
    {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        model1.transform.DOLocalMoveX(-1.97f, 1f).SetEase(Ease.OutBack);
        model2.transform.DOLocalMoveX(0.83f, 1f).SetEase(Ease.OutBack);
    }

    public void OnSelectGirl(int id)
    {
        // Taps are ignored until BackToSelectGirl clears the flag.
        if (m_isSelected) return;

        // Both touch colliders are turned off while a model is in use; BackToSelectGirl turns back
        // on only those of unchosen models.
        model1.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = false;
        model2.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = false;

        m_isSelected = true;
        if (id == 1)
        {
            model = model1;
            model2.transform.DOLocalMoveX(6.62f, 0.5f).SetEase(Ease.InQuad);
            m_isSelectedModel1 = true;
            model.Find("Arrow").gameObject.SetActive(false);
        }
        else if (id == 2)
        {
            model = model2;
            model1.transform.DOLocalMoveX(-7.73f, 0.5f).SetEase(Ease.InQuad);
            m_isSelectedModel2 = true;
            model.Find("Arrow").gameObject.SetActive(false);
        }

        // Both flags are true only after the second model is picked.
        if (m_isSelectedModel1 && m_isSelectedModel2)
        {
            AudioManager.Instance.PlaySoundEffect("lv1/16");
        }

        // Resetting the bench clears the step flags, the OK marks and the played voices for the
        // new model.
        HairPageManager.Instance.uiController.ResetBench();
        HairPageManager.Instance.uiController.HideMenu();
        var seq = DOTween.Sequence();
        // The model moves to (-0.981, -2.47) and scales to 1.3 over 1s; the bench rises only after
        // that.
        seq.Append(model.transform.DOLocalMove(new Vector3(-0.981f, -2.47f), 1f).SetEase(Ease.InQuad));
        seq.Join(model.transform.DOScale(1.3f, 1f).SetEase(Ease.InQuad));
        seq.AppendCallback(() => { HairPageManager.Instance.uiController.ShowBench(); });

        // This runs at once, before the move ends, so the tools point at the new model straight
        // away.
        LoadModelData();
    }

    public void BackToSelectGirl()
    {
        HairPageManager.Instance.uiController.HideMenu();
        HairPageManager.Instance.uiController.HideBench();
        HairPageManager.Instance.uiController.HideSecondBench();

        var seq = DOTween.Sequence();
        // Only the active model's tweens are in the sequence, so the callback waits for them
        // alone; the other model moves back at the same time without being awaited.
        if (model == model1)
        {
            model2.transform.DOLocalMove(new Vector3(0.83f, -1.1f), 1f).SetEase(Ease.InQuad);
            seq.Append(model1.transform.DOLocalMove(new Vector3(-1.97f, -1.1f), 1f).SetEase(Ease.InQuad));
            seq.Join(model1.transform.DOScale(0.8f, 1f).SetEase(Ease.InQuad));
        }
        else
        {
            model1.transform.DOLocalMove(new Vector3(-1.97f, -1.1f), 1f).SetEase(Ease.InQuad);
            seq.Append(model2.transform.DOLocalMove(new Vector3(0.83f, -1.1f), 1f).SetEase(Ease.InQuad));
            seq.Join(model2.transform.DOScale(0.8f, 1f).SetEase(Ease.InQuad));
        }
        seq.AppendCallback(() =>
        {
            // Runs after the model is back in its place at scale 0.8.
            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(model.Find("head").position);

            if (!m_isSelectedModel1)
            {
                model1.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = true;
            }
            if(!m_isSelectedModel2)
            {
                model2.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = true;
            }

            m_isSelected = false;
            if (m_isSelectedModel1 && m_isSelectedModel2)
            {
                HairPageManager.Instance.uiController.ShowAllOverMenu();
            }
            else
            {
                HairPageManager.Instance.uiController.ShowOnSelectMenu();
            }
        });
    }

    void SetToolEnable(RectTransform tool, bool enable)
    {
        // Only the root Image's raycast is toggled; the child images are just tinted.
        tool.GetComponent<Image>().raycastTarget = enable;
        Image[] imgs = tool.GetComponentsInChildren<Image>(true);
        Color useColor = enable ? Color.white : Color.grey;
        foreach (var img in imgs)
        {
            if (img)
            {
                // Fully transparent images keep their colour, so hidden parts are not revealed by
                // the white or grey tint.
                if (img.color.a != 0f)
                {
                    img.color = useColor;
                }
            }
        }
    }

    void LoadModelData()
    {
        // The model must have children named water, dirty, foamContainer, bubbles, head and
        // HairStyleContainer; the shared tools are bound to this model's copies.
        hairWater = model.Find("water").GetComponent<SpriteRenderer>();
        dirty = model.Find("dirty");

        // Both bottles share one scribble check per model, so either bottle adds to the same
        // progress.
        if (model == model1)
        {
            bottleTool1.ResetCheck(foamCheck1);
            bottleTool2.ResetCheck(foamCheck1);
        }
        else
        {
            bottleTool1.ResetCheck(foamCheck2);
            bottleTool2.ResetCheck(foamCheck2);
        }
        bottleTool1.foamAddContainer = model.Find("foamContainer");
        bottleTool2.foamAddContainer = model.Find("foamContainer");

        bubbleParticle = model.Find("bubbles").GetComponent<Particle2DSystem>();
        m_isAddFoamOver = false;
        m_isFoamCleanOver = false;

        // The drier's first collider is set to the collider on this model's water sprite.
        drierTool.colliders[0] = hairWater.GetComponent<BoxCollider2D>();
        m_drierHoverCount = 0;
        m_drierOver = false;

        hairStyleContainer = model.Find("HairStyleContainer");
        // Style and colour start again from 1 for each model.
        newHairStyle = 1; hairColorIdx = 1;
    }

    public void AddFoamOver(FoamTool tool)
    {
        print("AddFoamOver");
        if (tool.draggingTip)
        {
            tool.draggingTip.gameObject.SetActive(false);
        }
        dirty.gameObject.SetActive(false);
        m_isAddFoamOver = true;
        // Removing before adding keeps a single subscription if this runs more than once.
        tool.drager.OnTweenOverAction -= OnBottleBack;
        tool.drager.OnTweenOverAction += OnBottleBack;
        GamePageManager.gamePageInstance.PlaySuccessSmallParticle(model.Find("head").position);
    }

    void OnBottleBack(UGUIDrag drag)
    {
        // The handler runs once, because it unsubscribes on the first return.
        drag.OnTweenOverAction -= OnBottleBack;

        if (m_isAddFoamOver)
        {
            HairPageManager.Instance.uiController.ChangeNextPage();
        }
    }

    public void OnStartBubbleHand()
    {
        bubbleParticle.Play();
    }

    public void OnEndBubbleHand()
    {
        bubbleParticle.Stop(false);
    }

    public void FoamCleanOver(FoamCleanTool tool)
    {
        print("FoamCleanOver");
        // The water sprite fades in to show wet hair; drying later fades it out again.
        hairWater.DOFade(1f, 1f);

        m_isFoamCleanOver = true;

        // m_isFoamCleanOver is already true at this point, so this only checks that foam was added
        // first.
        if (m_isFoamCleanOver && m_isAddFoamOver)
        {
            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(model.Find("head").position);
            tool.drager.OnTweenOverAction -= OnShowerBack;
            tool.drager.OnTweenOverAction += OnShowerBack;

            if (tool.draggingTip)
            {
                tool.draggingTip.gameObject.SetActive(false);
            }
        }
    }

    void OnShowerBack(UGUIDrag drag)
    {
        if (m_isFoamCleanOver)
        {
            HairPageManager.Instance.uiController.ChangeNextPage();
        }
    }

    public void OnHoverHairWaterDrier(CollisionTriggerTool tool)
    {
        // Each hover call adds one, and alpha falls as 1 - count/100, so 25 calls give 0.75 and
        // 100 calls give 0. From call 101 the hair counts as dry.
        m_drierHoverCount++;
        if (m_drierHoverCount > 100)
        {
            if (!m_drierOver)
            {
                hairWater.color = new Color(1f, 1f, 1f, 0f);
                // The water collider is disabled so the drier stops triggering.
                tool.currentCollider.enabled = false;
                // The dry hair sprite is loaded and placed on the shared hair renderer.
                StartCoroutine(LoadSpriteAndReplace("HairPage/3moren_hair.png", hair, null));

                m_drierOver = true;
                HairPageManager.Instance.uiController.PlayToolVoice(3);

                tool.drager.OnTweenOverAction -= OnDrierToolBack;
                tool.drager.OnTweenOverAction += OnDrierToolBack;
                if (tool.draggingTip)
                {
                    tool.draggingTip.gameObject.SetActive(false);
                }
                GamePageManager.gamePageInstance.PlaySuccessSmallParticle(tool.currentCollider.transform.position);
            }
        }
        else
        {
            hairWater.color = new Color(1f, 1f, 1f, 1f - m_drierHoverCount / 100f);
        }
    }

    void OnDrierToolBack(UGUIDrag drag)
    {
        drag.OnTweenOverAction -= OnDrierToolBack;

        if (m_drierOver)
        {
            // The bench changes to the second bar and the model shifts to x -1.98.
            HairPageManager.Instance.uiController.ChangeSecondBar();
            model.DOLocalMoveX(-1.98f, 0.5f);
        }
    }

    public void OnSelectHairStyle(GameObject go)
    {
        // The style number is the text after the last underscore in the button name, so "style_4"
        // gives 4; a name with no numeric suffix makes int.Parse throw.
        int newStyle = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));

        if (newStyle > 0)
        {
            newHairStyle = newStyle;
            // Picking a new style resets the colour to 1.
            hairColorIdx = 1;
            ChangeHair(newHairStyle, hairColorIdx);
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();
            GamePageManager.gamePageInstance.STEP_1 = true;
            HairPageManager.Instance.CheckCompleteAll();

            if (model == model1)
            {
                ModelController.m_recordId1["hairstyle"] = newHairStyle;
                ModelController.m_recordId1["haircolor"] = hairColorIdx;
            }
            else
            {
                ModelController.m_recordId2["hairstyle"] = newHairStyle;
                ModelController.m_recordId2["haircolor"] = hairColorIdx;
            }
        }
    }

    void ChangeHair(int hairId, int colorId)
    {
        // Style n uses child n-1 of the container.
        Transform changedHair = hairStyleContainer.GetChild(hairId - 1);
        if (changedHair != null)
        {
            hairParticle.Play();
            AudioManager.Instance.PlaySoundEffect("Effect/little_success");
            changedHair.gameObject.SetActive(true);
            // Style 1 has a back part h and a front part q, each loaded from its own folder. Other
            // styles use one renderer and the path hairpage/hair/{style}/{colour}.png, so style 3
            // with colour 2 loads hairpage/hair/3/2.png.
            if (hairId == 1)
            {
                SpriteRenderer back = changedHair.Find("h").GetComponent<SpriteRenderer>();
                string backUrl = string.Format("hairpage/hair/1_2/{0}.png", colorId);
                StartCoroutine(LoadSpriteAndReplace(backUrl, back, null));

                SpriteRenderer front = changedHair.Find("q").GetComponent<SpriteRenderer>();
                string frontUrl = string.Format("hairpage/hair/1_1/{0}.png", colorId);
                // The other styles are hidden only once the new sprite has loaded, so the old hair
                // shows until the swap; for style 1 this waits on the front part only.
                StartCoroutine(LoadSpriteAndReplace(frontUrl, front, (obj) =>
                {
                    for (int i = 0; i < hairStyleContainer.childCount; i++)
                    {
                        if (i != hairId - 1)
                        {
                            hairStyleContainer.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }));
            }
            else
            {
                SpriteRenderer sp = changedHair.GetComponent<SpriteRenderer>();
                string hairUrl = string.Format("hairpage/hair/{0}/{1}.png", hairId, colorId);
                StartCoroutine(LoadSpriteAndReplace(hairUrl, sp, (obj) =>
                {
                    for (int i = 0; i < hairStyleContainer.childCount; i++)
                    {
                        if (i != hairId - 1)
                        {
                            hairStyleContainer.GetChild(i).gameObject.SetActive(false);
                        }
                    }
                }));
            }
        }
    }

    public void OnSelectHairColor(GameObject go)
    {
        // Parses the same name suffix as OnSelectHairStyle and keeps the current style.
        int newColor = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));
        if (newColor > 0)
        {
            hairColorIdx = newColor;
            ChangeHair(newHairStyle, hairColorIdx);
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();
            GamePageManager.gamePageInstance.STEP_2 = true;
            HairPageManager.Instance.CheckCompleteAll();

            // Only the colour is recorded here, because the style was stored when it was picked.
            if (model == model1)
                ModelController.m_recordId1["haircolor"] = hairColorIdx;
            else
                ModelController.m_recordId2["haircolor"] = hairColorIdx;
        }
    }
}
