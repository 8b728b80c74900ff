/*
 * Drives the salon UI: a first bar of tool pages that slides up, down and forward, a second bar
 * that holds one content panel at a time, a looping hand hint, the back and OK buttons, and the
 * per-bench OK marks. The view controller calls ResetBench when a model is picked, then ShowBench,
 * ChangeNextPage and ChangeSecondBar as each step finishes. HairPageManager calls ShowBenchBtnOK.
 * Voice clips play at most once between bench resets.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HairUIController : MonoBehaviour
{
    [Header("Menu")]
    public RectTransform mapBtn;
    public RectTransform backBtn;
    public RectTransform okBtn;

    public RectTransform firstBar;
    public RectTransform secondBar;
    public RectTransform m_SecondContent;
    public RectTransform[] barIcons;
    public RectTransform handTip;
    /// <summary>
    /// Holds the current hand hint tween, which is killed before a new one starts so two hints
    /// never run together.
    /// </summary>
    Sequence m_HandTipQue;

    public RectTransform[] benchOkArray;

    /// <summary>
    /// One flag per voice id from 1 to 5; PlayToolVoice maps id n to index n-1.
    /// </summary>
    bool[] m_playedArray = new bool[5];
    /// <summary>
    /// Index of the visible first-bar page, from 0 to 2.
    /// </summary>
    int m_curPage = 0;

    public void Init()
    {
        // The second bar stays hidden until ChangeSecondBar activates it.
        secondBar.gameObject.SetActive(false);

        foreach (var icon in barIcons)
        {
            if (icon != null)
            {
                SetToolIconsClickSound(icon);
            }
        }
    }

    public void UnlockToolsAndDecoras()
    {
        foreach (var icon in barIcons)
        {
            if (icon != null)
            {
                UnlockToolIcons(icon);
            }
        }
    }

    void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            // Passing true includes inactive children, so icons on hidden pages are unlocked too.
            ToolIconButton[] tools = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (var tool in tools)
            {
                tool.Unlock(false);
            }
        }
    }

    public void UnlockLevels()
    {
        foreach(var t in firstBar.GetComponentsInChildren<BaseTool>(true))
        {
            // Only tools of the full-level shop type are unlocked; tools of other shop types keep
            // their state.
            if(t.iapShopType == IapPopUp.IapShopType.Full_Level)
            {
                t.Unlock();
            }
        }
    }

    void SetToolIconsClickSound(RectTransform icons)
    {
        if (icons)
        {
            UITouchScale[] scales = icons.GetComponentsInChildren<UITouchScale>(true);
            foreach (var scale in scales)
            {
                // Clears each button's own sound so that only the page's shared icon click sound
                // plays.
                scale.clickSound = null;
                scale.onTouchClick.AddListener(() =>
                {
                    GamePageManager.gamePageInstance.PlayClickIconsSound();
                });
            }
        }
    }

    public void ShowBench()
    {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        firstBar.DOAnchorPosY(110f, 0.5f).SetEase(Ease.OutBack);
    }

    public void HideBench()
    {
        firstBar.DOAnchorPosY(-286f, 0.5f).SetEase(Ease.InBack);
    }

    public void ResetBench()
    {
        m_curPage = 0;
        // Only page 0 is left active, to match m_curPage being reset to 0.
        for (int i = 0; i < firstBar.childCount; i++)
        {
            if (i == 0)
                firstBar.GetChild(i).gameObject.SetActive(true);
            else
                firstBar.GetChild(i).gameObject.SetActive(false);
        }

        ClearSecondBarContent();

        for (int i = 0; i < 2; i++)
        {
            // Expects the second bar's first two children to carry a Toggle each.
            secondBar.GetChild(i).GetComponent<Toggle>().isOn = false;
        }

        for(int i=0; i<m_playedArray.Length; i++)
        {
            m_playedArray[i] = false;
        }

        for (int i = 0; i < benchOkArray.Length; i++)
        {
            // Zero scale hides the OK marks; ShowBenchBtnOK grows a mark back only while its scale
            // is under 0.5.
            benchOkArray[i].localScale = Vector3.zero;
        }

        // Clearing these flags lets CheckCompleteAll fire again for the next model.
        HairPageManager.Instance.isComplete = false;
        GamePageManager.gamePageInstance.STEP_1 = false;
        GamePageManager.gamePageInstance.STEP_2 = false;
    }

    public void HideHandTip()
    {
        m_HandTipQue.Kill(false);
        handTip.gameObject.SetActive(false);
    }

    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during, int loops = -1)
    {
        m_HandTipQue.Kill(false);
        handTip.gameObject.SetActive(true);
        // The hand starts fully transparent so the sequence can fade it in.
        handTip.GetComponentInChildren<Image>().color = new Color(1f, 1f, 1f, 0f);
        handTip.position = startPos;
        handTip.transform.SetAsLastSibling();

        // One cycle fades in for 0.2s, moves linearly for during seconds, fades out for 0.2s and
        // waits 0.2s, so during = 1 gives a 1.6s cycle. A loops value of -1 repeats until
        // HideHandTip or the next ShowHandTip kills the tween.
        m_HandTipQue = DOTween.Sequence();
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(1f, 0.2f));
        m_HandTipQue.Append(handTip.DOMove(endPos, during).SetEase(Ease.Linear));
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(0f, 0.2f));
        m_HandTipQue.AppendInterval(0.2f);

        m_HandTipQue.SetLoops(loops);
        m_HandTipQue.Play();
    }

    void ClearSecondBarContent()
    {
        // Only the first child is removed, since ShowSecondBar keeps at most one panel here. The
        // panel is moved under this object, parked at (2000, 2000) and deactivated so it can be
        // shown again later.
        if (m_SecondContent.childCount > 0)
        {
            var child = m_SecondContent.GetChild(0) as RectTransform;
            child.SetParent(transform);
            child.anchoredPosition = new Vector2(2000f, 2000f);
            child.gameObject.SetActive(false);
        }
    }

    public void ShowSecondBar(RectTransform bar)
    {
        // If this panel is already shown the method does nothing, so tapping again does not
        // restart the bounce.
        if(m_SecondContent.childCount==0 || bar!=m_SecondContent.GetChild(0))
        {
            ClearSecondBarContent();
            bar.gameObject.SetActive(true);
            bar.SetParent(m_SecondContent);
            // Any running tween on the panel is killed before its scale and position are reset.
            bar.DOKill(false);
            bar.localScale = Vector3.one;
            // The panel starts half its height above its resting point and bounces down to y 0; a
            // height of 200 starts it at y 100. The content box is resized to the panel height.
            bar.anchoredPosition = new Vector2(0f, bar.sizeDelta.y * 0.5f);
            m_SecondContent.sizeDelta = new Vector2(m_SecondContent.sizeDelta.x, bar.sizeDelta.y);
            m_SecondContent.anchoredPosition = Vector2.zero;
            bar.DOAnchorPosY(0f, 0.75f).SetEase(Ease.OutElastic);   
        }
    }

    public void ShowSecondBench()
    {
        secondBar.DOLocalMoveX(10f, 0.5f).SetEase(Ease.OutBack);
    }

    public void HideSecondBench()
    {
        secondBar.DOLocalMoveX(323, 0.2f).SetEase(Ease.InBack);
    }

    public void ChangeSecondBar()
    {
        // The second bar is activated only after the first bar has finished sliding down.
        firstBar.DOAnchorPosY(-286f, 0.5f).SetEase(Ease.InBack).OnComplete(()=> 
        {
            secondBar.gameObject.SetActive(true);
            secondBar.DOLocalMoveX(0f, 0.2f).SetEase(Ease.InBack);
        });
    }

    public void ChangeNextPage()
    {
        // There are three pages, 0 to 2, so there is no page after index 2.
        if (m_curPage >= 2) return;

        var curPage = firstBar.GetChild(m_curPage);
        var nextPage = firstBar.GetChild(m_curPage + 1);

        // Input is blocked while the bar swaps pages. The final callback removes the block and
        // advances m_curPage, so a tap during the animation cannot skip a page.
        BlockLayer.Show("BlockLayer2", true);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        var seq = DOTween.Sequence();
        seq.Append(firstBar.DOLocalMoveY(-270f, 0.5f).SetEase(Ease.InBack));
        // The pages switch while the bar is below its shown position.
        seq.AppendCallback(() => { curPage.gameObject.SetActive(false); nextPage.gameObject.SetActive(true); });
        seq.Append(firstBar.DOLocalMoveY(110f, 0.5f).SetEase(Ease.OutBack));
        seq.AppendCallback(() => 
        { 
            m_curPage++;
            BlockLayer.Remove(0f);
        });
    }

    public void ShowAllOverMenu()
    {
        backBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(true);
        // Called once both models are done; it saves the level completion count and sets the map
        // level to 3.
        UnlockManager.instance.SaveLvCompleteCount();
        UnlockManager.instance.SetMapLevel(3);
    }

    public void ShowOnSelectMenu()
    {
        backBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(false);
    }

    public void ShowCompleteOneModelMenu()
    {
        backBtn.gameObject.SetActive(true);
        okBtn.gameObject.SetActive(false);
    }

    public void HideMenu()
    {
        backBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(false);
    }

    public void PlayToolVoice(int voiceId)
    {
        // Ids 1 to 5 map to m_playedArray[id-1]; zero, negative ids and ids above the array length
        // are ignored.
        if(voiceId>0 && voiceId <= m_playedArray.Length)
        {
            if(!m_playedArray[voiceId-1])
            {
                m_playedArray[voiceId - 1] = true;
                // The clip path is "lv2/" followed by the id, so id 3 plays "lv2/3".
                AudioManager.Instance.PlaySoundEffect("lv2/" + voiceId);
            }
        }
    }

    public void ShowBenchBtnOK(int idx)
    {
        // Indices at or past the array end are ignored.
        if(idx < benchOkArray.Length)
        {
            var ok = benchOkArray[idx];
            if (ok)
            {
                // A scale under 0.5 means the mark is hidden; a mark that is already shown is not
                // tweened again.
                if (ok.transform.localScale.x < 0.5f)
                {
                    ok.DOScale(1f, 0.2f);
                }
            }
        }
    }
}
