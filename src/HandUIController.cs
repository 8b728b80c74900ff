/*
 * Drives the hand-level screen's UI: it switches the top menu buttons for each stage, slides one
 * secondary bar at a time into a content holder, and moves a material bench in and out with
 * DOTween. A shown secondary bar is moved back under this object, parked off screen and hidden
 * when another replaces it. Per-voice flags make each tool voice clip play once until ResetBench
 * clears them. ResetBench also hides the bench checkmarks and clears the step flags on the page
 * managers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class HandUIController : MonoBehaviour {

    [Header("Menu")]
    public RectTransform mapBtn;
    public RectTransform okBtn;
    public RectTransform handBtn;
    public RectTransform backBtn;
    public RectTransform fingerBtn;
    public RectTransform bench;
    public RectTransform secondBar;

    public RectTransform m_SecondContent;
    
    public RectTransform[] iconBars;   //包括道具和装饰
    public RectTransform[] benchOkArray;
    /// <summary>
    /// One flag per voice id 1 to 8, stored at index id minus one.
    /// </summary>
    private bool[] m_playedArray = new bool[8];

    //  初始化
    public void Init()
    {
    }

    /// <summary>
    /// 使ToolIconButton不使用点击声
    /// </summary>
    private	void SetToolIconsClickSound(RectTransform icons)
    {
        if(icons)
        {
            // Passing true also collects buttons under inactive children.
            var buttons = icons.GetComponentsInChildren<UITouchScale>(true);
            foreach(var b in buttons)
            {
                b.clickSound = null;
                b.onTouchClick.AddListener(delegate()
                {
                    GamePageManager.gamePageInstance.PlayClickIconsSound();
                });
            }
        }
    }


    //  解锁道具和装饰
    public void UnlockToolsAndDecoras()
    {
        foreach (var icons in iconBars)
        {
            UnlockToolIcons(icons);
        }
    }

    private void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            var buttons = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (var b in buttons)
            {
                b.Unlock(false);
            }
        }
    }

    //  解锁模型
    public void UnlockLevels()
    {
    }

    //  清除二级菜单
    void ClearSecondBarContent()
    {
        if(m_SecondContent.childCount > 0)
        {
            // Only the first child is moved back, since the holder is filled with a single bar at
            // a time.
            var oldBar = m_SecondContent.GetChild(0) as RectTransform;
            oldBar.SetParent(transform);
            // The bar is parked far outside the view and deactivated, so it is neither seen nor
            // clickable.
            oldBar.anchoredPosition = new Vector2(2000, 2000);
            oldBar.gameObject.SetActive(false);
        }
    }

    //  显示主界面
    public IEnumerator ShowUI()
    {
        // Runs as a coroutine, so it must be started with StartCoroutine; the map button drops in
        // after a 0.1 second wait.
        yield return new WaitForSeconds(0.1f);

        mapBtn.DOAnchorPosY(-55, 0.2f).SetEase(Ease.OutBack);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
    }

    public void ShowSecondBar(RectTransform bar)
    {
        // Skips the work when the requested bar is already shown, so repeated calls do not restart
        // its slide.
        if (m_SecondContent.childCount == 0 || bar != m_SecondContent.GetChild(0))
        {
            ClearSecondBarContent();

            bar.gameObject.SetActive(true);
            bar.SetParent(m_SecondContent);
            // Stops any running tween on the bar before its scale and position are reset.
            bar.DOKill();
            bar.localScale = Vector3.one;
            // The bar starts half its height above the anchor and slides down to zero; for
            // example, a 200-high bar starts at y 100.
            bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y * 0.5f);

            // The holder takes the bar's height so that layout above it fits the new content.
            m_SecondContent.sizeDelta = new Vector2(m_SecondContent.sizeDelta.x, bar.sizeDelta.y);
            m_SecondContent.anchoredPosition = Vector2.zero;

            bar.DOAnchorPosY(0, 0.75f).SetEase(Ease.InOutSine);
        }
    }

    //  显示材料架
    public void ShowBench(int idx)
    {
        var seq = DOTween.Sequence();
        bench.gameObject.SetActive(true);
        // Input stays blocked until the final callback of the sequence removes the layer.
        BlockLayer.Show("BlockLayer2");
        // A local x below 100 is taken to mean the bench is on screen, so it slides out to 310
        // before its panels are swapped.
        if (bench.localPosition.x < 100)
        {
            seq.Append(bench.DOAnchorPosX(310, 0.4f).SetEase(Ease.InBack));
        }
        seq.AppendCallback(delegate()
        {
            // An idx of 1 shows child 0 and an idx of 2 shows child 1. Any other value hides both
            // panels.
            for (int i = 0; i < 2; i++)
            {
                if (idx == i + 1)
                {
                    var child = bench.GetChild(i);
                    child.gameObject.SetActive(true);

                    var childGroup = child.GetComponent<ToggleGroup>();
                    if(childGroup != null)
                    {
                        childGroup.SetAllTogglesOff();
                    }
                }
                else
                {
                    bench.GetChild(i).gameObject.SetActive(false);
                }
            }

            ClearSecondBarContent();
        });

        // The bench slides back in to 10 after the panels change.
        seq.Append(bench.DOAnchorPosX(10, 0.4f).SetEase(Ease.OutBack));

        seq.AppendCallback(delegate()
        {
            BlockLayer.Remove();
        });
    }

    //  重置材料架
    public void ResetBench()
    {
        for (int i = 0; i < m_playedArray.Length; i++)
        {
            m_playedArray[i] = false;
        }
        for (int i = 0; i < benchOkArray.Length; i++)
        {
            // Scale zero hides each checkmark; ShowBenchBtnOK grows it back.
            benchOkArray[i].localScale = Vector3.zero;
        }

        HandPageManager.Instance.isComplete = false;
        GamePageManager.gamePageInstance.STEP_1 = false;
        GamePageManager.gamePageInstance.STEP_2 = false;
        GamePageManager.gamePageInstance.STEP_3 = false;
        GamePageManager.gamePageInstance.STEP_4 = false;
        GamePageManager.gamePageInstance.STEP_5 = false;
        GamePageManager.gamePageInstance.STEP_6 = false;
        ClearSecondBarContent();
        // Expects the bench to have at least two children.
        for (int i = 0; i < 2; i++)
        {
            bench.GetChild(i).gameObject.SetActive(false);
        }
    }

    #region Menu Logic

    /// <summary>
    /// Each menu method sets the visibility of several buttons; any button a method does not touch
    /// keeps its current state.
    /// </summary>
    public void ShowFingerMenu()
    {
        backBtn.gameObject.SetActive(false);
        mapBtn.gameObject.SetActive(true);
        handBtn.gameObject.SetActive(true);
        fingerBtn.gameObject.SetActive(false);
    }

    public void ShowHandMenu()
    {
        backBtn.gameObject.SetActive(false);
        handBtn.gameObject.SetActive(false);
        mapBtn.gameObject.SetActive(true);
        fingerBtn.gameObject.SetActive(true);
    }

    //  显示模型外围菜单
    public void ShowModelMenu()
    {
        mapBtn.gameObject.SetActive(true);
        backBtn.gameObject.SetActive(false);
        handBtn.gameObject.SetActive(false);
        fingerBtn.gameObject.SetActive(false);
    }

    //  显示所模型均制作完成菜单
    public void ShowAllOverMenu()
    {
        mapBtn.gameObject.SetActive(true);
        backBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(true);
        fingerBtn.gameObject.SetActive(false);

        //  记录关卡完成数
        UnlockManager.instance.SaveLvCompleteCount();
        //  解锁地图解锁
        UnlockManager.instance.SetMapLevel(7);
    }

    //  显示当前模型制作完成菜单
    public void ShowCompleteOneModelMenu()
    {
        mapBtn.gameObject.SetActive(false);
        backBtn.gameObject.SetActive(true);
        okBtn.gameObject.SetActive(false);
        fingerBtn.gameObject.SetActive(true);
    }

    //  隐藏材料架
    public void HideBench()
    {
        // Only slides the bench off to 310; it stays active, which lets ShowBench's x check pick
        // up this position.
        bench.DOAnchorPosX(310, 0.4f).SetEase(Ease.InBack);
    }



    //  播放道具介绍语音
    public void PlayToolVoice(int voiceId)
    {
        // Ids outside 1 to 8 are ignored. For example, id 3 sets index 2 and plays "lv6/3" the
        // first time only.
        if(voiceId > 0 && voiceId <= m_playedArray.Length)
        {
            if (!m_playedArray[voiceId - 1])
            {
                m_playedArray[voiceId - 1] = true;
                AudioManager.Instance.PlaySoundEffect(string.Format("{0}/{1}", "lv6", voiceId));
            }
        }
    }

    public void ShowBenchBtnOK(int idx)
    {
        if (idx < benchOkArray.Length)
        {
            var target = benchOkArray[idx];
            if (target)
            {
                // A scale below 0.5 counts as hidden, so a checkmark that is already shown or
                // already growing is not tweened again.
                if (target.transform.localScale.x < 0.5f)
                {
                    target.transform.DOScale(1f, 0.2f);
                }
            }
        }
    }
    #endregion
}
