/*
 * Controls the makeup page's UI: the back and OK buttons, a sliding bench, a slot that shows one
 * secondary bar at a time, and a check mark for each bench item. Init wires every icon's click to
 * the page's shared icon sound, and UnlockToolsAndDecoras unlocks every tool button. ResetBench
 * clears the per-model state: voice flags, check marks, the page's isComplete flag, the five step
 * flags and every toggle. That lets the next model start over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class MakeupUIController : MonoBehaviour
{
    [Header("Menu")]
    public RectTransform mapBtn;
    public RectTransform backBtn;
    public RectTransform okBtn;
    public RectTransform bench;
    public RectTransform secondBar;
    public RectTransform m_SecondContent;
    public RectTransform[] iconBars;
    public RectTransform[] benchOkArray;
    /// <summary>
    /// One flag per tool voice, for voiceIds 1 to 8. A set flag stops that voice from repeating
    /// until ResetBench runs.
    /// </summary>
    private bool[] m_playedArray = new bool[8];

    public void Init()
    {
        foreach(var p in iconBars)
        {
            SetToolIconsClickSound(p);
        }
    }


    private void SetToolIconsClickSound(RectTransform icons)
    {
        if (icons)
        {
            // Passing true includes inactive children, so icons in hidden bars are wired too.
            UITouchScale[] targets = icons.GetComponentsInChildren<UITouchScale>(true);
            foreach (UITouchScale target in targets)
            {
                // This clears the component's own clickSound and adds a listener that calls the
                // page's PlayClickIconsSound. Each call adds one more listener.
                target.clickSound = null;
                target.onTouchClick.AddListener(delegate () {
                    GamePageManager.gamePageInstance.PlayClickIconsSound();
                });
            }
        }
    }

    public void UnlockToolsAndDecoras()
    {
        foreach (var p in iconBars)
        {
            UnlockToolIcons(p);
        }
    }

    private void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            // This also reaches inactive children, and it calls Unlock(false) on each
            // ToolIconButton it finds.
            ToolIconButton[] targets = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (ToolIconButton target in targets)
            {
                target.Unlock(false);
            }
        }
    }

    public void UnlockLevels()
    {

    }

    /// <summary>
    /// The slot holds at most one bar, in child 0. That bar is parented back to this controller,
    /// parked at (2000, 2000) and deactivated, so ShowSecondBar can reuse it.
    /// </summary>
    private void ClearSecondBarContent()
    {
        if (m_SecondContent.childCount > 0)
        {
            RectTransform _oldBar = m_SecondContent.GetChild(0) as RectTransform;
            _oldBar.SetParent(transform);
            _oldBar.anchoredPosition = new Vector2(2000.0f, 2000.0f);
            _oldBar.gameObject.SetActive(false);
        }
    }

    private void ResetBarToggle(RectTransform barIcon)
    {
        // barIcon must carry a ToggleGroup, or the call throws.
        barIcon.GetComponent<ToggleGroup>().SetAllTogglesOff();
    }

    public IEnumerator ShowUI()
    {
        // This is a coroutine and must be started with StartCoroutine. It waits 0.1 s, then drops
        // the map button to y = −55.
        yield return new WaitForSeconds(0.1f);
        mapBtn.DOAnchorPosY(-55.0f, 0.2f).SetEase(Ease.OutBack);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
    }

    public void ShowBench()
    {
         // The bench slides to x = 8 when shown and to x = 307 when hidden, over 0.5 s.
         bench.DOAnchorPosX(8.0f, 0.5f).SetEase(Ease.OutBack);
    }

    public void HideBench()
    {
        bench.DOAnchorPosX(307.0f, 0.5f).SetEase(Ease.InBack);
    }

    public void ShowSecondBar(RectTransform bar)
    {
        // A bar already in the slot is left untouched, so it does not replay its slide.
        if (m_SecondContent.childCount == 0 || bar != m_SecondContent.GetChild(0))
        {
            ClearSecondBarContent();
            bar.gameObject.SetActive(true);
            bar.SetParent(m_SecondContent);
            // Running tweens are killed first, so an earlier slide cannot override the reset
            // position.
            bar.DOKill();
            bar.localScale = Vector3.one;
            // The bar starts half its height up and slides to y = 0 over 0.75 s. For example, a
            // bar 160 high starts at y = 80, and the slot becomes 160 high.
            bar.anchoredPosition = new Vector2(0.0f, bar.sizeDelta.y * 0.5f);
            m_SecondContent.sizeDelta = new Vector2(m_SecondContent.sizeDelta.x, bar.sizeDelta.y);
            m_SecondContent.anchoredPosition = Vector2.zero;
            bar.DOAnchorPosY(0.0f, 0.75f).SetEase(Ease.InOutSine);

            ResetBarToggle(bar);
            
        }
    }

    public void HideSecondBar()
    {
        
    }

    public void ResetBench()
    {
        for (int i = 0; i < m_playedArray.Length; ++i)
        {
            m_playedArray[i] = false;
        }
        for (int i = 0; i < benchOkArray.Length; ++i)
        {
            // Scale zero hides the check marks. ShowBenchBtnOK grows them back only once their
            // scale is below 0.5.
            benchOkArray[i].localScale = Vector3.zero;
        }
        // Clearing isComplete and the five step flags lets CheckCompleteAll switch the menu again
        // for the next model.
        MakeupPageManager.Instance.isComplete = false;
        GamePageManager.gamePageInstance.STEP_1 = false;
        GamePageManager.gamePageInstance.STEP_2 = false;
        GamePageManager.gamePageInstance.STEP_3 = false;
        GamePageManager.gamePageInstance.STEP_4 = false;
        GamePageManager.gamePageInstance.STEP_5 = false;

        ClearSecondBarContent();
        ResetBarToggle(bench);
        for (int i = 0; i < iconBars.Length; ++i)
        {
            ResetBarToggle(iconBars[i]);
        }
    }

    public void ShowAllOverMenu()
    {
        backBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(true);
        // Records the level as complete and sets the map level to 4.
        UnlockManager.instance.SaveLvCompleteCount();
        UnlockManager.instance.SetMapLevel(4);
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
        // voiceId is 1-based. For example, voiceId 5 uses index 4 and plays "lv3/5" only once
        // until ResetBench. Values of 0 or 9 are ignored.
        if(voiceId > 0 && voiceId <= m_playedArray.Length && !m_playedArray[voiceId - 1])
        {
            m_playedArray[voiceId - 1] = true;
            AudioManager.Instance.PlaySoundEffect(string.Format("lv3/{0}", voiceId));
        }
    }

    public void ShowBenchBtnOK(int idx)
    {
        // Indices past the array end and null entries are skipped. A mark at scale 0.5 or more
        // counts as shown and is not animated again.
        if(idx < benchOkArray.Length)
        {
            RectTransform ok = benchOkArray[idx];
            if (ok != null)
            {
                if (ok.transform.localScale.x < 0.5f)
                {
                    ok.DOScale(Vector3.one, 0.2f);
                }
            }
        }
        
    }


}
