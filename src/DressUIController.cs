/*
 * Controls the dress-up page's UI: the back and OK buttons, a bench that slides in and out, a slot
 * that shows one secondary bar at a time, and a check mark for each bench item. Init and
 * UnlockToolsAndDecoras walk every icon bar, wiring the click sounds or unlocking the tool
 * buttons. Per-model state lives here and on the page: voice-played flags, check-mark scales, the
 * page's isComplete flag and the six step flags. ResetBench clears all of this so the next model
 * starts fresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class DressUIController : MonoBehaviour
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
    /// One flag per tool voice, for voiceIds 1 to 6. A set flag stops that voice from playing again
    /// until ResetBench runs.
    /// </summary>
    private bool[] m_playedArray = new bool[6];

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
            // Passing true also collects components on inactive children, so icons in hidden bars
            // get wired as well.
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
            // Like the sound wiring, this reaches inactive children and calls Unlock(false) on
            // every ToolIconButton it finds.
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
    /// Only child 0 is handled, because the slot holds at most one bar. That bar is moved back
    /// under this controller, parked at (2000, 2000) and deactivated, so ShowSecondBar can take it
    /// again later.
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
        // barIcon must carry a ToggleGroup; if it does not, GetComponent returns null and the call
        // throws.
        barIcon.GetComponent<ToggleGroup>().SetAllTogglesOff();
    }

    public void ShowBench()
    {
        // The bench slides to x = 8 when shown and to x = 307 when hidden, over 0.5 s each way.
        bench.DOAnchorPosX(8.0f, 0.5f).SetEase(Ease.OutBack);
    }

    public void HideBench()
    {
        bench.DOAnchorPosX(307.0f, 0.5f).SetEase(Ease.InBack);
    }

    public IEnumerator ShowUI()
    {
        // This is a coroutine and must be started with StartCoroutine. It waits 0.1 s, then drops
        // the map button to y = −55.
        yield return new WaitForSeconds(0.1f);
        mapBtn.DOAnchorPosY(-55.0f, 0.2f).SetEase(Ease.OutBack);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
    }

    public void ShowSecondBar(RectTransform bar)
    {
        // A bar that is already in the slot is left alone, so tapping it again does not restart
        // its animation.
        if (m_SecondContent.childCount == 0 || bar != m_SecondContent.GetChild(0))
        {
            
            ClearSecondBarContent();
            bar.gameObject.SetActive(true);
            bar.SetParent(m_SecondContent);
            // Any tween still running on the bar is killed before its scale and position are
            // reset, so an earlier slide cannot fight the new one.
            bar.DOKill();
            bar.localScale = Vector3.one;
            // The bar starts half its own height up and then slides to y = 0 over 0.75 s. For a
            // bar 200 high, it starts at y = 100, and the slot's height is set to 200.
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
            // Scale zero hides every check mark. ShowBenchBtnOK grows them back only once their
            // scale is below 0.5.
            benchOkArray[i].localScale = Vector3.zero;
        }
        // Clearing isComplete and all six step flags lets CheckCompleteAll switch the menu again
        // for the next model.
        DressPageManager.Instance.isComplete = false;
        GamePageManager.gamePageInstance.STEP_1 = false;
        GamePageManager.gamePageInstance.STEP_2 = false;
        GamePageManager.gamePageInstance.STEP_3 = false;
        GamePageManager.gamePageInstance.STEP_4 = false;
        GamePageManager.gamePageInstance.STEP_5 = false;
        GamePageManager.gamePageInstance.STEP_6 = false;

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
        // Records the level as complete and sets the map level to 5.
        UnlockManager.instance.SaveLvCompleteCount();
        UnlockManager.instance.SetMapLevel(5);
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
        // voiceId is 1-based. For example, voiceId 3 uses index 2 and plays "lv4/3" once; later
        // calls do nothing until ResetBench. Values of 0 or 7 are ignored.
        if(voiceId > 0 && voiceId <= m_playedArray.Length && !m_playedArray[voiceId - 1])
        {
            m_playedArray[voiceId - 1] = true;
            AudioManager.Instance.PlaySoundEffect(string.Format("lv4/{0}", voiceId));
        }
    }

    public void ShowBenchBtnOK(int idx)
    {
        // Indices past the array end are ignored, and so are null entries.
        if(idx < benchOkArray.Length)
        {
            RectTransform ok = benchOkArray[idx];
            if (ok != null)
            {
                // A mark at scale 0.5 or more counts as already shown, so it does not pop in
                // again.
                if (ok.transform.localScale.x < 0.5f)
                {
                    ok.DOScale(Vector3.one, 0.2f);
                }
            }
        }
        
    }


}
