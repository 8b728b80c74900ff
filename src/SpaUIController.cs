/*
 * Drives the spa screen's UI: paged tool bars, a second bar that slides in and out, a step list
 * with toggles and "OK" marks, a looping hand hint, menu buttons, a fill progress bar and voice
 * lines that play once each. m_curPage is shared by ResetBench, ChangeNextPage, ChangeNextTool and
 * ShowBarProgress, so ResetBench must run first to start at page 1. m_playedArray links
 * PlayToolVoice to ResetBench, which clears it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

public class SpaUIController : MonoBehaviour
{
    [Header("Menu")]
    public RectTransform mapBtn;

    public RectTransform backBtn;
    public RectTransform okBtn;


    public RectTransform firstBar;

    public RectTransform secondBar;

    public RectTransform showBar;
    public RectTransform m_SecondContent;


    //进度条
    public RectTransform progressBarBg;
    public Image progressBar;


    public RectTransform[] barIcons;
    public RectTransform handTip;

    /// <summary>
    /// Holds the running hand sequence. It is killed before a new one starts or when the hand is
    /// hidden, so only one sequence ever moves the hand.
    /// </summary>
    private Sequence m_HandTipQue;


    /// <summary>
    /// Page number starting at 1: page N is firstBar child N-1. ChangeNextPage stops moving pages
    /// once this reaches 6.
    /// </summary>
    private int m_curPage = 1;
    /// <summary>
    /// One played flag per voice id 1 to 16, stored at index voiceId-1.
    /// </summary>
    private bool[] m_playedArray = new bool[16]; 

    public void Init()
    {
        // Each icon's own click sound is replaced by the shared page click sound.
        foreach (var icons in barIcons)
        {
            if (icons != null)
                SetToolIconsClickSound(icons);
        }
    }


    public void UnlockToolsAndDecoras()
    {
        foreach (var icons in barIcons)
        {
            if (icons != null)
                UnlockToolIcons(icons);
        }
    }

    private void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            // Passing true includes inactive children, so icons on hidden pages are unlocked too.
            var buttons = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (var btn in buttons)
            {
                btn.Unlock(false);
            }
        }
    }

    public void UnlockLevels()
    {
        // Only tools under firstBar whose shop type is Full_Level are unlocked.
        var buttons = firstBar.GetComponentsInChildren<BaseTool>(true);
        foreach (var btn in buttons)
        {
            if (btn.iapShopType == IapPopUp.IapShopType.Full_Level)
            {
                btn.Unlock();
            }
        }
    }

    private void SetToolIconsClickSound(RectTransform icons)
    {
        if (icons)
        {
            var buttons = icons.GetComponentsInChildren<UITouchScale>(true);
            foreach (var btn in buttons)
            {
                // The button's own sound is cleared so only the shared sound plays.
                btn.clickSound = null;
                btn.onTouchClick.AddListener(() =>
                {
                    GamePageManager.gamePageInstance.PlayClickIconsSound();
                });
            }
        }
    }

    #region HandTip

    public void HideHandTip()
    {
        // Kill(false) stops the sequence without jumping to its end.
        m_HandTipQue.Kill(false);
        handTip.gameObject.SetActive(false);
    }

    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during, int loops = -1)
    {
        m_HandTipQue.Kill(false);

        handTip.gameObject.SetActive(true);
        // The hand starts clear, so the fade-in shows it on every loop.
        handTip.GetComponentInChildren<Image>().color = new Color(1f, 1f, 1f, 0f);
        handTip.position = startPos;
        // Moves the hand to the end of its sibling list, so it draws above the other UI.
        handTip.transform.SetAsLastSibling();

        m_HandTipQue = DOTween.Sequence();
  
            // Each loop fades in for 0.2s, moves for `during` seconds, fades out for 0.2s and
            // waits 0.2s. With during = 1, one loop lasts 1.6s. A loops value of -1 repeats until
            // the sequence is killed.
            m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(1, 0.2f));
        m_HandTipQue.Append(handTip.DOMove(endPos, during).SetEase(Ease.OutSine));
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(0, 0.2f));
       
            m_HandTipQue.AppendInterval(0.2f);

        m_HandTipQue.SetLoops(loops);
        m_HandTipQue.Play();
    }

    #endregion

    #region Assemble_Dual


    private void ClearSecondBarContent()
    {
        if (m_SecondContent.childCount > 0)
        {
            // Only the first child is taken out. It is parked under this object at (2000, 2000)
            // and deactivated.
            RectTransform content = m_SecondContent.GetChild(0) as RectTransform;
            content.SetParent(transform);

            content.anchoredPosition = new Vector2(2000f, 2000f);
            content.gameObject.SetActive(false);
        }
    }

    public void ShowSecondBench()
    {
        // The second bar shows at local x 10 and hides at x 183.
        secondBar.DOLocalMoveX(10f, 0.5f).SetEase(Ease.OutBack);
    }

    public void HideSecondBench()
    {
        secondBar.DOLocalMoveX(183f, 0.5f).SetEase(Ease.InBack);
    }

    #endregion

    #region Assemble

    public void ShowBench()
    {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");

        // The bar is activated before it slides, so the slide is visible. It sits at y 110 when
        // shown and y -286 when hidden.
        firstBar.gameObject.SetActive(true);
        firstBar.DOAnchorPosY(110f, 0.5f).SetEase(Ease.OutBack);
    }

    public void HideBench()
    {
        firstBar.DOAnchorPosY(-286f, 0.5f).SetEase(Ease.InBack);
    }

    public void ResetBench()
    {
        m_curPage = 1;
        // Shows page 1 and the first tool on every page, and hides all the rest.
        for (int i = 0; i < firstBar.childCount; i++)
        {
            var page = firstBar.GetChild(i);
            if (i == 0)
            {
                page.gameObject.SetActive(true);
            }
            else
            {
                page.gameObject.SetActive(false);
            }
            for (int j = 0; j < page.childCount; j++)
            {
                if (j == 0)
                {
                    page.GetChild(j).gameObject.SetActive(true);
                }
                else
                {
                    page.GetChild(j).gameObject.SetActive(false);
                }
            }
        }

        for (int r=0; r < m_playedArray.Length; r++)
        {
            m_playedArray[r] = false;
        }

        for (int j = 0; j < showBar.childCount; j++)
        {
            // A scale of zero hides each step's OK mark. Later progress calls grow the marks below
            // 0.5 back to full size.
            showBar.GetChild(j).Find("OK").localScale = Vector3.zero;
        }

        ShowBarProgress(1);
    }

    public void ChangeNextPage()
    {
        // From page 6 on, no page is swapped. Only the current step's OK mark is animated, once,
        // because a mark that is already grown fails the 0.5 check.
        if (m_curPage >= 6)
        {
            var parentItem = showBar.GetChild(m_curPage - 1);
            RectTransform okMask = parentItem.Find("OK") as RectTransform;
            if (okMask != null)
            {   
                if(okMask.localScale.x < 0.5)
                {
                    DOTween.Sequence()
                            .AppendInterval(0.5f)
                            .AppendCallback(() =>
                            {
                                GamePageManager.gamePageInstance.PlaySuccessSmallParticle(parentItem.position);
                            })
                            .Append(okMask.DOScale(Vector3.one, 0.4f));
                }
                
            }
            return;
        }

        // The pages are captured before m_curPage++, so the delayed callback hides and shows the
        // right ones.
        var curPage = firstBar.GetChild(m_curPage - 1);
        var nextPage = firstBar.GetChild(m_curPage);

        BlockLayer.Show("BlockLayer2");

        // Waits 0.2s, drops the bar to y -270, swaps the pages while the bar is out of view,
        // raises it back to 110 and removes the block layer. The whole run takes 1.2s.
        DOTween.Sequence()
            .AppendInterval(0.2f)
            .Append(firstBar.DOLocalMoveY(-270f, 0.5f).SetEase(Ease.InBack))
            .AppendCallback(() =>
            {
                curPage.gameObject.SetActive(false);
                nextPage.gameObject.SetActive(true);
            })
            .Append(firstBar.DOLocalMoveY(110f, 0.5f).SetEase(Ease.OutBack))
            .AppendCallback(() =>
            {
                BlockLayer.Remove(0f);
            });

        // The counter and the step list update at once, not when the animation ends.
        m_curPage++;
        ShowBarProgress(m_curPage);
    }

    /// <summary>
    /// page starts at 1. Turns on that step's toggle and scrolls the list to the top on page 1 or
    /// near the end on page 6. For a later page it marks the previous step done: page 3 marks child
    /// 1 after 0.5s, with a particle and a 0.4s scale-up.
    /// </summary>
    private void ShowBarProgress(int page)
    {
        showBar.GetChild(page - 1).GetComponent<Toggle>().isOn = true;
        if (page == 1)
        {
            showBar.DOAnchorPosY(0f, 0.2f);
        }
        else if(page == 6)
        {
            // Example: a list height of 900 gives a list position of 900 - 644 = 256.
            showBar.DOAnchorPosY(showBar.sizeDelta.y - 644, 0.2f);
        }
        //step OK
        if (page > 1)
        {
            var parentItem = showBar.GetChild(page - 2);
            RectTransform okMask = parentItem.Find("OK") as RectTransform;
            if (okMask != null)
            {
                if (okMask.localScale.x < 0.5)
                {
                    DOTween.Sequence()
                            .AppendInterval(0.5f)
                            .AppendCallback(() =>
                            {
                                GamePageManager.gamePageInstance.PlaySuccessSmallParticle(parentItem.position);
                            })
                            .Append(okMask.DOScale(Vector3.one, 0.4f));
                }

            }
        }
    }

    /// <summary>
    /// showToolIdx starts at 1. On the current page it shows only that child, so 2 shows child 1.
    /// An index past the page's child count hides them all. The swap happens while the bar is
    /// lowered, the same way ChangeNextPage does it.
    /// </summary>
    public void ChangeNextTool(int showToolIdx = 1)
    {
        BlockLayer.Show("BlockLayer2");

        var curPage = firstBar.GetChild(m_curPage - 1);

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");

        DOTween.Sequence()
            .Append(firstBar.DOLocalMoveY(-270f, 0.5f).SetEase(Ease.InBack))
            .AppendCallback(() =>
            {
                for (int j = 0; j < curPage.childCount; j++)
                {
                    if (j + 1 == showToolIdx)
                    {
                        curPage.GetChild(j).gameObject.SetActive(true);
                    }
                    else
                    {
                        curPage.GetChild(j).gameObject.SetActive(false);
                    }
                }
            })
            .Append(firstBar.DOLocalMoveY(110f, 0.5f).SetEase(Ease.OutBack))
            .AppendCallback(() =>
            {
                BlockLayer.Remove(0f);
            });
    }

    #endregion

    //显示"显示全部"菜单
    public void ShowAllOverMenu()
    {
        backBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(true);

        //记录完成了第几个模型，以便下次进入时从后一个开始显示
        UnlockManager.instance.SaveLvCompleteCount();
        // Runs after the completion count is saved.
        UnlockManager.instance.SetMapLevel(2);
    }
    //显示"选择中"菜单
    public void ShowOnSelectMenu()
    {
        backBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(false);
    }
    //显示"显示一个完成的模型时"菜单
    public void ShowCompleteOneModelMenu()
    {
        backBtn.gameObject.SetActive(true);
        okBtn.gameObject.SetActive(false);
    }
    //隐藏菜单(在进入模型场景时用)
    public void HideMenu()
    {
        backBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(false);
    }

    public void PlayToolVoice(int voiceId)
    {
        // Ids outside 1 to 16 are ignored. For example, id 3 checks flag 2 and plays "lv1/3" once,
        // until ResetBench clears the flags.
        if (voiceId > 0 && voiceId <= m_playedArray.Length)
        {
            if(!m_playedArray[voiceId-1])
            {
                m_playedArray[voiceId - 1] = true;
                AudioManager.Instance.PlaySoundEffect(string.Format("lv1/{0}", voiceId));
            }
        }
    }

    public void ShowProgressBar(bool visible)
    {
        progressBarBg.gameObject.SetActive(visible);
    }
    public void SetProgress(float p)
    {
        // Unity's Image clamps fillAmount to the range 0 to 1.
        progressBar.fillAmount = p;
    }
}
