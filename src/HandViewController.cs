/*
 * Runs a two-model hand and nail dressing scene. Picking a model reuses or creates that model's
 * hand, builds five fresh nails on it, and opens the hand view, where the ring, bracelet and hand
 * stickers are edited. Touching a finger moves its nail into a close-up finger view. There the
 * current-nail fields (nail, shading, tags, painter, collision range) are rebound so that shape,
 * shading, tags, stickers and free drawing act on that nail. SwitchToHand moves the nail back onto
 * the hand, and BackToSelectGirl hides the hand and returns to model choice. Edits set the
 * GamePageManager step flags and then ask HandPageManager to check whether every step is complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// Button handlers take the clicked GameObject and parse the text after the last underscore in its
/// name as an id. A name with no underscore is parsed whole, because LastIndexOf returns -1 and the
/// substring then starts at 0.
/// </summary>
public class HandViewController : BaseView
{
    /// <summary>
    /// Parent under which each model's hand instance, named HandContainer_{id}, is looked up or
    /// created.
    /// </summary>
    public Transform container;

    /// <summary>
    /// Update allows drawing only while colorIcons is the first child of secondContent.
    /// </summary>
    public RectTransform secondContent;
    public RectTransform colorIcons;

    /// <summary>
    /// The two selectable models. Their "Touch" colliders are disabled while one of them is being
    /// designed.
    /// </summary>
    public ModelController model1;
    public ModelController model2;
    /// <summary>
    /// Blocks repeat selections until BackToSelectGirl clears it in its delayed callback.
    /// </summary>
    bool m_isSelected = false;
    /// <summary>
    /// These two record which models have been visited. Once both are true, returning shows the
    /// all-over menu.
    /// </summary>
    bool m_isSelectedModel1 = false;
    bool m_isSelectedModel2 = false;

    [Space]
    public Transform fingerContainer;

    public Transform handTemplate;
    /// <summary>
    /// LoadHandData reassigns ring, bracelet and stickerContainer from the active hand instance, so
    /// inspector values are replaced.
    /// </summary>
    public SpriteRenderer ring;
    public SpriteRenderer bracelet;
    public Transform stickerContainer;

    /// <summary>
    /// Holds the nails on the hand, named "1" to "5".
    /// </summary>
    public Transform handNailsContainer;


    /// <summary>
    /// The active hand instance. It is replaced by LoadHandData on every selection.
    /// </summary>
    public Transform handContainer;
    /// <summary>
    /// Children are named by finger number and carry a SpriteTouch and a BoxCollider2D.
    /// </summary>
    public Transform touchContainer;
    [Header("手指甲")]
    public Transform nailTemplate;
    [Header("手指甲")]
    public Transform nailDecorationContainer;
    /// <summary>
    /// The fields from here down to nailTags point at the nail currently open. GetNailsData and
    /// ChangeNailShape rebind them, and the edit methods act on whatever they point at.
    /// </summary>
    public Collider2D nailRange;
    public RenderTexturePainter drawPaint;
    public SpriteRenderer shading;
    public SpriteRenderer nail;
    public SpriteRenderer nail_1;
    public SpriteRenderer nailTags;
    /// <summary>
    /// Material given to every nail sticker renderer.
    /// </summary>
    public Material stencilDwawInMask;

    /// <summary>
    /// BackToSelectGirl plays its particle at pos1 when this is 1 and at pos2 for any other value.
    /// </summary>
    int m_selectedModelId;

    /// <summary>
    /// Finger number from 1 to 5, or 0 before any finger is opened. SwitchToHand moves a nail back
    /// only when the value is in that range.
    /// </summary>
    int m_curDesignFingerIdx;
    /// <summary>
    /// The hand's own collider. A hand sticker is kept only if it is dropped over it.
    /// </summary>
    public Collider2D rangeCollider;

    /// <summary>
    /// These counters rise with every sticker and are never reset. Each new sticker gets z = -0.1
    /// times its count, so the third hand sticker sits at z -0.3, nearer the camera than earlier
    /// ones.
    /// </summary>
    int handStickerIdx;
    int nailStickerIdx;

    //画笔的颜色
    Color32[] drawColors = new Color32[]
    {
        new Color32(237,30,36,255),
        new Color32(242,139,184,255),
        new Color32(238,147,33,255),
        new Color32(246,215,11,255),
        new Color32(106,190,69,255),
        new Color32(10,84,157,255),
        new Color32(189,168,209,255),

        new Color32(194,30,37,255),
        new Color32(245,170,201,255),
        new Color32(212,128,40,255),
        new Color32(245,237,90,255),
        new Color32(174,210,110,255),
        new Color32(61,124,191,255),
        new Color32(178,148,198,255),

        new Color32(165,32,37,255),
        new Color32(214,140,173,255),
        new Color32(239,163,69,255),
        new Color32(249,243,149,255),
        new Color32(107,158,65,255),
        new Color32(121,171,220,255),

    };

    /// <summary>
    /// Index is the finger number minus 1. LoadHandData clears it on each selection.
    /// </summary>
    bool[] m_isFingersDesigned = new bool[5];
    public void Init()
    {
        model1.ShowDressup();
        model2.ShowDressup();
    }
    public void ShowModels()
    {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0f);
        // Both models slide to fixed x positions over one second with an overshooting ease.
        model1.transform.DOLocalMoveX(-5.28f, 1).SetEase(Ease.OutBack);
        model2.transform.DOLocalMoveX(-1.7f, 1).SetEase(Ease.OutBack);
    }
    public void OnSelectGirl(int id)
    {
        if (m_isSelected)
        {
            return;
        }

        // LoadHandData must run first, because InitHandNails places nails under the
        // handNailsContainer it binds. Nails are rebuilt on every selection, so earlier nail
        // designs on a revisited hand are replaced.
        LoadHandData(id);
        InitHandNails();
        model1.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = false;
        model2.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = false;

        m_isSelected = true;

        // Input is blocked for 0.5 s. The callback then swaps the model container for the design
        // container, opens the hand menu and bench 1, and removes the block.
        BlockLayer.Show("BlockLayer2", true);
        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(0.5f);
        mySequence.AppendCallback(() =>
        {

            transform.Find("ModelContainer").gameObject.SetActive(false);
            transform.Find("Container").gameObject.SetActive(true);

            HandPageManager.Instance.uiController.ShowHandMenu();

            HandPageManager.Instance.uiController.ShowBench(1);

            BlockLayer.Remove(0f);
        });

        //更换小女孩和手
        if (id == 1)
        {
            m_isSelectedModel1 = true;
            model1.transform.Find("Arrow").gameObject.SetActive(false);
        }
        else
        {
            m_isSelectedModel2 = true;
            model2.transform.Find("Arrow").gameObject.SetActive(false);
        }

        // Sprites load in coroutines from paths keyed by id; for id 2 the finger path is
        // "level6/finger/2.png". They may finish after this method returns.
        var fingerSr = fingerContainer.Find("finger").GetComponent<SpriteRenderer>();
        string fingerPath = string.Format("level6/finger/{0}.png", id);
        StartCoroutine(LoadSpriteAndReplace(fingerPath, fingerSr));

        var handSr = handContainer.Find("hand").GetComponent<SpriteRenderer>();
        string handPath = string.Format("level6/hand/{0}.png", id);
        StartCoroutine(LoadSpriteAndReplace(handPath, handSr));


        m_selectedModelId = id;
    }
    /// <summary>
    /// 加载手指头的数据，手的数据
    /// </summary>
    /// <param name="id"></param>
    void LoadHandData(int id)
    {
        // Looking the instance up by name lets each model keep one hand across visits, along with
        // its ring, bracelet and stickers.
        string name = string.Format("HandContainer_{0}", id);
        handContainer = container.Find(name);

        //根据选择的手套实例化一个，
        if (handContainer == null)
        {
            // A new instance gets a fixed scale of 0.65 and a fixed position under container.
            handContainer = Instantiate(handTemplate);
            handContainer.SetParent(container);
            handContainer.localScale = Vector3.one * 0.65f;
            handContainer.localPosition = new Vector3(-1.37f, -0.6f, 0);
            handContainer.name = name;
        }
        handContainer.gameObject.SetActive(true);

        //手的配置
        ring = handContainer.Find("ring").GetComponent<SpriteRenderer>();
        bracelet = handContainer.Find("bracelet").GetComponent<SpriteRenderer>();
        stickerContainer = handContainer.Find("handDecorationContainer");
        handNailsContainer = handContainer.Find("handNailsContainer");
        touchContainer = handContainer.Find("touch");




        // Passing true includes inactive touch objects, so every finger gets its listener.
        var fingerTouchs = touchContainer.GetComponentsInChildren<SpriteTouch>(true);
        for (int i = 0; i < fingerTouchs.Length; i++)
        {
            var fingerTouch = fingerTouchs[i];
            // Listeners are cleared first because a reused container would otherwise call
            // OnClickOneFinger once per earlier visit. fingerTouch is a fresh variable each loop, so
            // each closure keeps its own touch object.
            fingerTouch.onClick.RemoveAllListeners();
            fingerTouch.onClick.AddListener(() =>
            {
                // The finger number comes from the touch object's name, so names must be integers;
                // int.Parse throws otherwise.
                OnClickOneFinger(int.Parse(fingerTouch.name));
            });
        }
        rangeCollider = handContainer.Find("hand").GetComponent<Collider2D>();

        // The designed flags apply to the newly selected model, so they start fresh here.
        for (int i = 0; i < m_isFingersDesigned.Length; i++)
        {
            m_isFingersDesigned[i] = false;
        }
    }

    public void BackToSelectGirl()
    {
        HandPageManager.Instance.uiController.HideBench();
        BlockLayer.Show("BlockLayer2", true);
        // After a one-second delay, the callback restores model selection and releases the block.
        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(1f);
        mySequence.AppendCallback(() =>
        {
            model1.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = true;
            model2.transform.Find("Touch").GetComponent<BoxCollider2D>().enabled = true;
            // The hand is only hidden, not destroyed, so LoadHandData finds it again on the next
            // visit to this model.
            handContainer.gameObject.SetActive(false);

            transform.Find("ModelContainer").gameObject.SetActive(true);
            transform.Find("Container").gameObject.SetActive(false);
            HandPageManager.Instance.uiController.ShowModelMenu();
            m_isSelected = false;

            HandPageManager.Instance.uiController.ResetBench();
            BlockLayer.Remove(0f);

            if (m_selectedModelId == 1)
            {
                GamePageManager.gamePageInstance.PlaySuccessSmallParticle(transform.Find("ModelContainer/pos1").position);
            }
            else
            {
                GamePageManager.gamePageInstance.PlaySuccessSmallParticle(transform.Find("ModelContainer/pos2").position);
            }
            // The final menu appears only after both models have been chosen at least once.
            if (m_isSelectedModel1 && m_isSelectedModel2)
            {
                HandPageManager.Instance.uiController.ShowAllOverMenu();
            }
        });
    }

    void FitHandPosition()
    {


    }

    private void Update()
    {
        // Drawing is skipped while a purchase popup exists or while the color palette is not in
        // front.
        if (IapPopUp.Instance == null && secondContent.childCount > 0 && secondContent.GetChild(0) == colorIcons)
        {
            // GetMouseButton is false on the release frame, so the else branch gets the button-up
            // and ends the stroke.
            if (Input.GetMouseButton(0))
            {
                drawPaint.Drawing(Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                drawPaint.EndDraw();
            }
        }
    }
    /// <summary>
    /// Opens the first undesigned finger in order 1 to 5. Random.Range with int arguments excludes
    /// the maximum, so (1, 6) picks a finger from 1 to 5 once all have been designed.
    /// </summary>
    public void OnClickFingerMenuButton()
    {
        bool hasUndesigned = false;
        for (int i = 0; i < m_isFingersDesigned.Length; i++)
        {
            if (m_isFingersDesigned[i] == false)
            {
                OnClickOneFinger(i + 1);
                hasUndesigned = true;
                break;
            }
        }

        if (!hasUndesigned)
        {
            OnClickOneFinger(UnityEngine.Random.Range(1, 6));
        }
    }
    public void OnClickOneFinger(int idx)
    {
        if (idx > 5 || idx < 1)
        {
            return;
        }

        handContainer.Find("Arrow").gameObject.SetActive(false);

        m_isFingersDesigned[idx - 1] = true;

        HandPageManager.Instance.uiController.ShowBench(2);
        HandPageManager.Instance.uiController.ShowFingerMenu();

        m_curDesignFingerIdx = idx;

        // Finger touches stay disabled during the close-up so another nail can't be pulled in.
        // SwitchToHand enables them again.
        for (int i = 0; i < touchContainer.childCount; i++)
        {
            touchContainer.GetChild(i).GetComponent<BoxCollider2D>().enabled = false;
        }

        fingerContainer.gameObject.SetActive(true);
        handContainer.gameObject.SetActive(false);

        // The nail is moved rather than copied from the hand into the finger view under the same
        // name ("1" to "5"). SwitchToHand finds it there by that name and MoveNailToHand moves it
        // back, so the name must stay the plain finger number.
        var nailContainer = handNailsContainer.Find(string.Format("{0}", idx));
        nailContainer.SetParent(fingerContainer);
        // The nail gets a fixed close-up pose, whatever its pose on the hand was.
        nailContainer.localPosition = new Vector3(0, 2.6f);
        nailContainer.localScale = Vector3.one;
        nailContainer.localRotation = Quaternion.Euler(Vector3.zero);


        // Rebinds the current-nail fields to this nail so the edit methods act on it.
        GetNailsData(nailContainer);
    }

    /// <summary>
    /// 获得指甲上的配件
    /// </summary>
    /// <param name="nailContainer"></param>
    private void GetNailsData(Transform nailContainer)
    {
        if (nailContainer != null)
        {
            //获取指甲的样式
            nail = nailContainer.Find("nail").GetComponent<SpriteRenderer>();
            nail_1 = nailContainer.Find("nail_1").GetComponent<SpriteRenderer>();
            //指甲的阴影
            shading = nailContainer.Find("shading").GetComponent<SpriteRenderer>();
            //指甲的配饰
            nailDecorationContainer = nailContainer.Find("nailDecorationContainer");
            //指甲的碰撞
            var nailCollisions = nailContainer.Find("nailCollisions");
            // The first active child among the six collision shapes becomes nailRange. If none is
            // active, nailRange keeps its previous value.
            for (int i = 0; i < 6; i++)
            {
                if (nailCollisions.GetChild(i).gameObject.activeSelf)
                {
                    nailRange = nailCollisions.GetChild(i).GetComponent<Collider2D>();
                    break;
                }
            }
            nailRange.enabled = true;
            //指甲的tags
            nailTags = nailContainer.Find("tags").GetComponent<SpriteRenderer>();

            //指甲的画笔
            drawPaint = nailContainer.Find("canvas").GetComponent<RenderTexturePainter>();

            // Re-enables the decoration colliders that MoveNailToHand disabled, so this nail's
            // stickers can be dragged again.
            for (int i = 0; i < nailDecorationContainer.childCount; i++)
            {
                nailDecorationContainer.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }
    public void SwitchToHand()
    {
        HandPageManager.Instance.uiController.PlayToolVoice(8);
        HandPageManager.Instance.uiController.ShowBench(1);

        for (int i = 0; i < touchContainer.childCount; i++)
        {
            touchContainer.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
        }
        HandPageManager.Instance.uiController.ShowHandMenu();


        fingerContainer.gameObject.SetActive(false);

        handContainer.gameObject.SetActive(true);

        // Guards the case where no finger was opened, where m_curDesignFingerIdx is still 0.
        if (m_curDesignFingerIdx > 0 && m_curDesignFingerIdx < 6)
        {
            var nailContainer = fingerContainer.Find(string.Format("{0}", m_curDesignFingerIdx));

            MoveNailToHand(nailContainer, m_curDesignFingerIdx);
            // The particle plays at that finger's touch point on the hand.
            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(touchContainer.Find(string.Format("{0}", m_curDesignFingerIdx)).position);
        }
        GamePageManager.gamePageInstance.STEP_5 = true;
        HandPageManager.Instance.CheckCompleteAll();
    }

    public void ChangeNailShape(GameObject go)
    {
        // A name of "shape_3" yields 3.
        string shapeNumber = go.name.Substring(go.name.LastIndexOf("_") + 1);
        ChangeNailShape(int.Parse(shapeNumber));
        GamePageManager.gamePageInstance.PlaySucessParticle();
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
    }

    //作为异常初始化给各个指甲刷的指甲形状
    private void InitHandNails()
    {
        for (int i = 1; i <= 5; i++)
        {
            // Each clone is named and posed by MoveNailToHand, which first destroys any nail
            // already under that name.
            MoveNailToHand(Instantiate(nailTemplate), i);
        }
    }


    /// <summary>
    /// 修改指甲形状
    /// </summary>
    private void ChangeNailShape(int shapeId)
    {
        // Each shape uses two images. For shapeId 3 these are 6.png, which goes to the nail, mask
        // and painter mask, and 5.png, which goes to nail_1.
        string pathAlpha = string.Format("level6/finger/form/{0}.png", shapeId * 2);
        string pathRGB = string.Format("level6/finger/form/{0}.png", shapeId * 2 - 1);
        // The two loads are separate coroutines, so either may finish first.
        StartCoroutine(LoadTexture(pathAlpha, (t) =>
        {
            // The new shape is applied to all five nails, not only the one being designed, which
            // sits in the finger view while its finger is open.
            for (int i = 1; i <= 5; i++)
            {
                // Transform.Find returns null when no child has the name, so a nail missing from
                // the hand is taken from the finger view.
                var nailContainer = handNailsContainer.Find(string.Format("{0}", i)) ?? fingerContainer.Find(string.Format("{0}", i));
                var painter = nailContainer.Find("canvas").GetComponent<RenderTexturePainter>();
                painter.maskTexture = t;

                var nailSr = nailContainer.Find("nail").GetComponent<SpriteRenderer>();
                var maskSr = nailContainer.Find("mask").GetComponent<SpriteRenderer>();
                // The pivot is at the sprite's centre and the rect covers the whole texture.
                nailSr.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.one * 0.5f);
                maskSr.sprite = nailSr.sprite;
                var nailCollisions = nailContainer.Find("nailCollisions");
                // nailCollisions holds six children, one per shape. Only the child for this shape
                // (shapeId 1 to 6) stays active, and the designed nail's becomes nailRange, so
                // later drops are tested against the matching outline.
                for (int j = 0; j < 6; j++)
                {
                    if (j + 1 == shapeId)
                    {
                        nailCollisions.GetChild(j).gameObject.SetActive(true);
                        if (i == m_curDesignFingerIdx) nailRange = nailCollisions.GetChild(j).GetComponent<Collider2D>();
                    }
                    else
                    {
                        nailCollisions.GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
        }));
        StartCoroutine(LoadTexture(pathRGB, (t) =>
        {
            for (int i = 1; i <= 5; i++)
            {
                var nailContainer = handNailsContainer.Find(string.Format("{0}", i)) ?? fingerContainer.Find(string.Format("{0}", i));
                var nailSr = nailContainer.Find("nail_1").GetComponent<SpriteRenderer>();
                nailSr.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.one * 0.5f);

            }
        }));

        //点击步骤
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        // The step flag is set as soon as the loads start, not when they finish.
        GamePageManager.gamePageInstance.STEP_1 = true;
        HandPageManager.Instance.CheckCompleteAll();
    }



    /// <summary>
    /// 改变手的戒指
    /// </summary>
    public void ChangeRing(GameObject go)
    {
        // An id of 0 or less hides the ring. The step flag is set either way.
        int id = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));

        if (id > 0)
        {
            string path = string.Format("level6/hand/ring/{0}.png", id);
            StartCoroutine(LoadSpriteAndReplace(path, ring));
            ring.gameObject.SetActive(true);
            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(ring.transform.position);
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        }
        else
        {
            ring.gameObject.SetActive(false);
        }
        GamePageManager.gamePageInstance.STEP_2 = true;
        HandPageManager.Instance.CheckCompleteAll();

    }

    /// <summary>
    /// 手部贴纸
    /// </summary>
    /// <param name="go"></param>
    public void AddHandDecorations(GameObject go)
    {
        int id = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));




        if (id > 0)
        {
            string path = string.Format("level6/hand/tags/{0}.png", id);
            AddHandStickers(go, stickerContainer, path);
        }
        else
        {
            // Destroy takes effect at the end of the frame, so children stay in place and indexing
            // by i reaches every one of them.
            for (int i = 0; i < stickerContainer.childCount; i++)
            {
                GameObject.Destroy(stickerContainer.GetChild(i).gameObject);
            }
        }
        GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        GamePageManager.gamePageInstance.STEP_3 = true;
        HandPageManager.Instance.CheckCompleteAll();

    }
    public void AddHandStickers(GameObject go, Transform decorationsContainer, string url)
    {
        // At most 20 stickers per container. Past that, an error sound plays and nothing is added.
        if (decorationsContainer.childCount < 20)
        {
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();

            handStickerIdx++;

            Image icon = go.transform.Find("Icon").GetComponent<Image>();

            // The sticker object is named after the clicked button's icon sprite.
            GameObject sticker = new GameObject(icon.sprite.name);

            sticker.transform.parent = decorationsContainer;
            sticker.transform.localPosition = new Vector3(0, 0, -handStickerIdx * 0.1f);
            sticker.transform.localScale = Vector3.one;
            sticker.layer = LayerMask.NameToLayer("Default");

            SpriteRenderer stickerRenderer = sticker.AddComponent<SpriteRenderer>();

            // The collider is added only after the sprite has loaded, so the BoxCollider2D can fit
            // the loaded sprite.
            StartCoroutine(LoadSpriteAndReplace(url, stickerRenderer, (obj) =>
            {
                var bc = sticker.AddComponent<BoxCollider2D>();
                bc.isTrigger = true;
            }));
            stickerRenderer.sortingLayerName = "Default";
            stickerRenderer.sortingOrder = 20;


            var drager = sticker.AddComponent<SpriteDrag>();
            drager.dragRayCastMask = 1 << LayerMask.NameToLayer("Default");
            drager.dropRayCastMask = 1 << LayerMask.NameToLayer("Default");
            drager.dragCheckUGUI = false;
            drager.dragOffsetZ = -1;
            drager.isDragOriginPoint = true;
            drager.dragOffset = new Vector2(-0.25f, 0.25f);
            // On release the scale is reset, and a sticker whose position does not overlap
            // rangeCollider on DecorateRangeLayer is removed.
            drager.OnEndDragAction += (obj) =>
            {
                obj.transform.localScale = Vector3.one;
                var colliders = Physics2D.OverlapPointAll(obj.transform.position, 1 << LayerMask.NameToLayer("DecorateRangeLayer"));
                bool isIn = false;
                foreach (var item in colliders)
                {
                    if (item == rangeCollider)
                    {
                        isIn = true;
                        break;
                    }
                }
                if (!isIn)
                {
                    var stickerTransform = obj.transform;
                    GameObject.Destroy(obj);
                    stickerTransform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
                    {
                        GameObject.Destroy(stickerTransform.gameObject);
                    });
                }
            };
            // While the sticker is dragged outside the hand, its scale pulses by sin(frameCount)
            // times 0.1 per call. Back over the hand, the scale returns to one.
            drager.OnDragAction += (obj) =>
            {
                var colliders = Physics2D.OverlapPointAll(obj.transform.position, 1 << LayerMask.NameToLayer("DecorateRangeLayer"));
                bool isIn = false;
                foreach (var item in colliders)
                {
                    if (item == rangeCollider)
                    {
                        isIn = true;
                        break;
                    }
                }
                if (!isIn)
                {
                    float value = Mathf.Sin(Time.frameCount) * 0.1f;
                    drager.transform.localScale += new Vector3(value, value, 1);
                }
                else
                {
                    obj.transform.localScale = Vector3.one;
                }



            };
            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(sticker.transform.position);
        }
        else
        {
            AudioManager.Instance.PlaySoundEffect("UI/Error", 1f, 0.2f);
        }
    }

    //指甲上的贴纸
    public void AddNailStickers(GameObject go, Transform decorationsContainer, string url)
    {
        // Works like AddHandStickers, with three differences: the renderer uses the stencil
        // material, it shows the icon sprite until the loaded one replaces it, and drops are
        // tested against nailRange.
        if (decorationsContainer.childCount < 20)
        {
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();

            nailStickerIdx++;

            Image icon = go.transform.Find("Icon").GetComponent<Image>();

            GameObject sticker = new GameObject(icon.sprite.name);

            sticker.transform.parent = decorationsContainer;
            sticker.transform.localPosition = new Vector3(0, 0, -nailStickerIdx * 0.1f);
            sticker.transform.localScale = Vector3.one;
            sticker.layer = LayerMask.NameToLayer("Default");

            SpriteRenderer stickerRenderer = sticker.AddComponent<SpriteRenderer>();
            stickerRenderer.material = stencilDwawInMask;
            stickerRenderer.sprite = icon.sprite;

            StartCoroutine(LoadSpriteAndReplace(url, stickerRenderer, (obj) =>
            {
                var bc = sticker.AddComponent<BoxCollider2D>();
                bc.isTrigger = true;
            }));
            stickerRenderer.sortingLayerName = "Default";
            stickerRenderer.sortingOrder = 20;


            var drager = sticker.AddComponent<SpriteDrag>();
            drager.dragRayCastMask = 1 << LayerMask.NameToLayer("Default");
            drager.dropRayCastMask = 1 << LayerMask.NameToLayer("Default");
            drager.dragCheckUGUI = false;
            drager.dragOffsetZ = -1;
            drager.isDragOriginPoint = true;
            drager.dragOffset = new Vector2(-0.25f, 0.25f);
            drager.OnEndDragAction += (obj) =>
            {
                obj.transform.localScale = Vector3.one;
                var colliders = Physics2D.OverlapPointAll(obj.transform.position, 1 << LayerMask.NameToLayer("DecorateRangeLayer"));
                bool isIn = false;
                foreach (var item in colliders)
                {
                    // nailRange is the collision shape for the current nail shape, so drops are
                    // tested against the outline the nail shows.
                    if (item == nailRange)
                    {
                        isIn = true;
                        break;
                    }
                }
                if (!isIn)
                {
                    var stickerTransform = obj.transform;
                    GameObject.Destroy(obj);
                    stickerTransform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
                    {
                        GameObject.Destroy(stickerTransform.gameObject);
                    });
                }
            };
            drager.OnDragAction += (obj) =>
            {
                var colliders = Physics2D.OverlapPointAll(obj.transform.position, 1 << LayerMask.NameToLayer("DecorateRangeLayer"));
                bool isIn = false;
                foreach (var item in colliders)
                {
                    if (item == nailRange)
                    {
                        isIn = true;
                        break;
                    }
                }
                if (!isIn)
                {
                    float value = Mathf.Sin(Time.frameCount) * 0.1f;
                    drager.transform.localScale += new Vector3(value, value, 1);
                }
                else
                {
                    obj.transform.localScale = Vector3.one;
                }



            };
            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(sticker.transform.position);
        }
        else
        {
            AudioManager.Instance.PlaySoundEffect("UI/Error", 1f, 0.2f);
        }
    }

    /// <summary>
    /// 切换手链
    /// </summary>
    /// <param name="go"></param>
    public void ChangeBracelet(GameObject go)
    {
        // Bracelet images are read from the "necklace" folder. The step flag is set even when the
        // bracelet is hidden.
        int id = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));

        if (id > 0)
        {
            string path = string.Format("level6/hand/necklace/{0}.png", id);
            StartCoroutine(LoadSpriteAndReplace(path, bracelet));
            bracelet.gameObject.SetActive(true);
            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(bracelet.transform.position);
            GamePageManager.gamePageInstance.PlayGeneralRandomSound();
        }
        else
        {
            bracelet.gameObject.SetActive(false);
        }
        GamePageManager.gamePageInstance.STEP_4 = true;
        HandPageManager.Instance.CheckCompleteAll();
    }

    public void ChangeColor(GameObject go)
    {
        // A suffix of "-1" selects the multicolor line. Any other suffix is a 1-based index into
        // the 20 drawColors, so "color_3" picks drawColors[2]; only 1 to 20 are in range.
        string name = go.name.Substring(go.name.LastIndexOf("_") + 1);
        if (name == "-1")
        {
            drawPaint.paintType = RenderTexturePainter.PaintType.DrawColorfulLine;
        }
        else
        {
            //切换颜色
            drawPaint.paintType = RenderTexturePainter.PaintType.DrawLine;
            drawPaint.penColor = drawColors[int.Parse(name) - 1];
        }
    }

    /// <summary>
    /// 指甲阴影
    /// </summary>
    public void ChangeShading(GameObject go)
    {
        // Acts on the shading of the nail currently open and sets no step flag.
        int id = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));

        if (id > 0)
        {
            string path = string.Format("level6/finger/shading/{0}.png", id);
            StartCoroutine(LoadSpriteAndReplace(path, shading));
            shading.gameObject.SetActive(true);
            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(shading.transform.position);
			HandPageManager.Instance.uiController.PlayToolVoice(6);
        }
        else
        {
            shading.gameObject.SetActive(false);

        }
    }
    /// <summary>
    /// 指甲上的贴饰
    /// </summary>
    public void ChangeNailDecoration(GameObject go)
    {
        // An id of 0 or less clears every sticker from the current nail.
        int id = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));

        if (id > 0)
        {
            string path = string.Format("level6/finger/stereoscope/{0}.png", id);
            AddNailStickers(go, nailDecorationContainer, path);
			HandPageManager.Instance.uiController.PlayToolVoice(7);
            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(nailDecorationContainer.position);
        }
        else
        {
            for (int i = 0; i < nailDecorationContainer.childCount; i++)
            {
                GameObject.Destroy(nailDecorationContainer.GetChild(i).gameObject);
            }

        }
    }

    /// <summary>
    /// 切换指甲上面的Tags
    /// </summary>
    public void ChangeNailTags(GameObject go)
    {
        // An id of 0 or less hides the tags on the current nail.
        int id = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1));

        if (id > 0)
        {
            string path = string.Format("level6/finger/tags/{0}.png", id);
            StartCoroutine(LoadSpriteAndReplace(path, nailTags));
            nailTags.gameObject.SetActive(true);
            GamePageManager.gamePageInstance.PlaySuccessSmallParticle(nailTags.transform.position);
        }
        else
        {
            nailTags.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 克隆指甲到手上
    /// </summary>
    /// <param name="nailContainer"></param>
    /// <param name="handNailIdx"></param>
    void MoveNailToHand(Transform nailContainer, int handNailIdx)
    {
        // DestroyImmediate removes an old nail of the same name at once. With the deferred
        // Destroy, both would stay children until the frame ends, and name lookups in the same
        // frame could find the old one.
        string name = string.Format("{0}", handNailIdx);
        if (handNailsContainer.Find(name) != null)
        {
            DestroyImmediate(handNailsContainer.Find(name).gameObject);
        }
        //禁用指甲上贴饰的碰撞
        if (nailDecorationContainer != null)
        {
            for (int i = 0; i < nailDecorationContainer.childCount; i++)
            {
                nailDecorationContainer.GetChild(i).GetComponent<BoxCollider2D>().enabled = false;
            }
        }


        // This reparents the given transform itself; no copy is made.
        nailContainer.name = name;
        nailContainer.SetParent(handNailsContainer);
        nailContainer.gameObject.SetActive(true);
        // Each finger number gets a fixed rotation, scale and position on the hand. Numbers
        // outside 1 to 5 keep whatever transform the nail already has.
        if (handNailIdx == 1)
        {
            nailContainer.localRotation = Quaternion.Euler(-0.01f, -38.15f, -31.64f);
            nailContainer.localScale = new Vector3(0.3f, 0.3f);
            nailContainer.localPosition = new Vector3(3.17f, 1.38f);
        }
        else if (handNailIdx == 2)
        {
            nailContainer.localRotation = Quaternion.Euler(0, 0, -7.63f);
            nailContainer.localScale = new Vector3(0.27f, 0.27f);
            nailContainer.localPosition = new Vector3(1.597f, 4.895f);
        }
        else if (handNailIdx == 3)
        {
            nailContainer.localRotation = Quaternion.Euler(0, 0, -1.34f);
            nailContainer.localScale = new Vector3(0.3f, 0.3f);
            nailContainer.localPosition = new Vector3(-0.006f, 5.539f);
        }
        else if (handNailIdx == 4)
        {
            nailContainer.localRotation = Quaternion.Euler(0, 0, 4.11f);
            nailContainer.localScale = new Vector3(0.3f, 0.3f);
            nailContainer.localPosition = new Vector3(-1.489f, 5.091f);
        }
        else if (handNailIdx == 5)
        {
            nailContainer.localRotation = Quaternion.Euler(0, 0, 23.8f);
            nailContainer.localScale = new Vector3(0.25f, 0.25f);
            nailContainer.localPosition = new Vector3(-3.344f, 3.181f);
        }
    }
}
