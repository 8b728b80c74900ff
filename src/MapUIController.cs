/*
 * Hides the shop button once the full version is unlocked, either at Init or when notified, and
 * tells the map view controller through MapPageManager.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapUIController : MonoBehaviour {
	public GameObject shopBtn;

	public void Init()
	{
		if (UnlockManager.instance.GetUnlockFullVersion())
		{
			HideShopBtn();
		}
	}

	public void UnlockLevels()
	{
	}

	public IEnumerator ShowUI()
	{
		yield return new WaitForSeconds(.1f);
	}

	public void HideShopBtn()
	{
		shopBtn.SetActive(false);
		// Needs MapPageManager.Instance to be set, which happens in MapPageManager.Awake.
		MapPageManager.Instance.viewController.StopClickStore();
	}
}
