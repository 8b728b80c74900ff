/*
 * Drives the memory page's UI: click sounds and unlocking for the tool icon bars, a second bar
 * slot that shows one bar at a time, one-time character voices, the intro map button tween and the
 * OK button. The OK handler reads MemoryPageManager.Instance.isComplete and either loads the map
 * page or starts the view controller's result board.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MemoryUIController : MonoBehaviour {

	#region Menu
	[Header("Menu")]
	public RectTransform mapBtn;

	public RectTransform okBtn;

	public RectTransform secondBar;
	public RectTransform m_SecondContent;

	public RectTransform[] iconBars;
	public RectTransform[] benchOkArray;
	#endregion

	/// <summary>
	/// One flag per voice id from 1 to 4, so each voice plays at most once per instance.
	/// </summary>
	bool[] m_playedArray = new bool[4];

	#region Init

	public void Init() {
		foreach (RectTransform icons in iconBars) {
			SetToolIconsClickSound(icons);
		}
	}

	private void SetToolIconsClickSound(RectTransform icons) {
		if (icons) {
			UITouchScale[] targets = icons.GetComponentsInChildren<UITouchScale>(true);
			foreach (UITouchScale item in targets) {
				// The icon's own click sound is cleared, and each touch calls the page's shared
				// icon click sound.
				item.clickSound = null;
				item.onTouchClick.AddListener(delegate {
					GamePageManager.gamePageInstance.PlayClickIconsSound();
				});
			}
		}
	}
	#endregion

	public void UnlockToolsAndDecoras() {
	    foreach (RectTransform icons in iconBars) {
			UnlockToolIcons(icons);
		}
	}

	private void UnlockToolIcons(Transform icons) {
		if (icons) {
			ToolIconButton[] toolIconButtons = icons.GetComponentsInChildren<ToolIconButton>(true);
			foreach (ToolIconButton toolIconButton in toolIconButtons) {
				toolIconButton.Unlock(false);
			}
		}
	}

	public void UnlockLevels() {
	}

	#region Second Bar

	/// <summary>
	/// 清空第二个工具条内容.
	/// </summary>
	public void ClearSecondBarContent() {
		// Only the first child is moved out, because ShowSecondBar clears the slot before it
		// parents a new bar. The old bar is parked at (2000, 2000) under this object and
		// deactivated, so it can be shown again later.
		if (m_SecondContent.childCount > 0) {
			RectTransform child = m_SecondContent.GetChild(0) as RectTransform;
			child.SetParent(this.transform);
			child.anchoredPosition = new Vector2(2000, 2000);
			child.gameObject.SetActive(false);
		}
	}
	#endregion

	#region 场景第一次进入动画
	public IEnumerator ShowUI() {
		yield return new WaitForSeconds(0.1f);

		mapBtn.DOAnchorPosY(-55.0f, 0.2f).SetEase(Ease.OutBack);

		AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing");
	}
	#endregion

	#region Second Bar

	public void ShowSecondBar(RectTransform bar) {
		// Nothing happens when the requested bar is already shown, so repeated clicks don't
		// restart its slide.
		if (m_SecondContent.childCount == 0 || bar != m_SecondContent.GetChild(0)) {
			ClearSecondBarContent();

			bar.gameObject.SetActive(true);
			bar.SetParent(m_SecondContent);
			bar.DOKill();
			bar.localScale = Vector3.one;

			// The bar starts half its height up and then tweens to 0. For example, a bar 200 high
			// starts at y 100, and the slot is resized to 200.
			bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y * 0.5f);
			m_SecondContent.sizeDelta = new Vector2(m_SecondContent.sizeDelta.x, bar.sizeDelta.y);
			m_SecondContent.anchoredPosition = Vector2.zero;

			bar.DOAnchorPosY(0, 0.75f).SetEase(Ease.InOutSine);
		}
	}

	public void HideSecondBar() {
	}
	#endregion

	#region 角色说话
	public void PlayToolVoice(int voiceId) {
		if (voiceId > 0 && voiceId <= m_playedArray.Length) {
			// For example, voiceId 3 checks and sets m_playedArray[2].
			if (!m_playedArray[voiceId - 1]) {
				m_playedArray[voiceId - 1] = true;

				AudioManager.Instance.PlaySoundEffect(string.Format("dressup/{0}", voiceId));
			}
		}
	}
	#endregion

	#region Menu OK

	public void ShowMenuOK() {
		okBtn.gameObject.SetActive(true);
	}

	public void OnClickMenuOK() {
		if (MemoryPageManager.Instance.isComplete) {
			Loading.Create("MapPage");
		} else {
			okBtn.localScale = Vector3.zero;
			okBtn.gameObject.SetActive(false);

			// The coroutine is started on the view controller, which hosts it.
			MemoryPageManager.Instance.viewController.StartCoroutine(MemoryPageManager.Instance.viewController.ShowResultBoard());
		}
	}
	#endregion
}
