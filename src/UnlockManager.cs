using UnityEngine;

/// <summary>
/// The player's progress and purchases, kept in PlayerPrefs.
/// </summary>
public class UnlockManager
{
    private const string KEY_MAP_LEVEL = "MapLevel";
    private const string KEY_LV_COMPLETE_COUNT = "LvCompleteCount";
    private const string KEY_RATE_USED = "RateUsed";
    private const string KEY_UNLOCK = "Unlock_";

    private static UnlockManager s_instance;

    public static UnlockManager instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new UnlockManager();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// The highest map level open; 1 before any level was finished.
    /// </summary>
    public int GetUnlockMapLevel()
    {
        return PlayerPrefs.GetInt(KEY_MAP_LEVEL, 1);
    }

    /// <summary>
    /// Opens the map up to level; a lower level than the saved one changes nothing.
    /// </summary>
    public void SetMapLevel(int level)
    {
        if (level > GetUnlockMapLevel())
        {
            PlayerPrefs.SetInt(KEY_MAP_LEVEL, level);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Counts one more finished level.
    /// </summary>
    public void SaveLvCompleteCount()
    {
        PlayerPrefs.SetInt(KEY_LV_COMPLETE_COUNT, GetLvCompleteCount() + 1);
        PlayerPrefs.Save();
    }

    public int GetLvCompleteCount()
    {
        return PlayerPrefs.GetInt(KEY_LV_COMPLETE_COUNT, 0);
    }

    public bool GetRateused()
    {
        return PlayerPrefs.GetInt(KEY_RATE_USED, 0) == 1;
    }

    public void SetRateused()
    {
        PlayerPrefs.SetInt(KEY_RATE_USED, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Records a paid purchase.
    /// </summary>
    public void SavePurchase(IapPopUp.IapShopType shopType)
    {
        PlayerPrefs.SetInt(KEY_UNLOCK + shopType, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Every map level is open: bought alone or with the full version.
    /// </summary>
    public bool GetUnlockAllLevel()
    {
        return IsBought(IapPopUp.IapShopType.Full_Level) || GetUnlockFullVersion();
    }

    public bool GetUnlockFullVersion()
    {
        return IsBought(IapPopUp.IapShopType.Full_Version);
    }

    /// <summary>
    /// Every tool and decoration is open: bought alone or with the full version.
    /// </summary>
    public bool GetUnlockContents()
    {
        return IsBought(IapPopUp.IapShopType.Full_Contents) || GetUnlockFullVersion();
    }

    public bool GetUnlockNoAds()
    {
        return IsBought(IapPopUp.IapShopType.No_Ads);
    }

    private bool IsBought(IapPopUp.IapShopType shopType)
    {
        return PlayerPrefs.GetInt(KEY_UNLOCK + shopType, 0) == 1;
    }
}
