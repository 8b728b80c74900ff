using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Base of the scene pages. Start preloads the page's textures, runs Init and the unlock hooks of
/// what is bought, removes the loading screen, then calls OnLoadingRemoved and starts the UI
/// controller's ShowUI. Also holds the step flags and the shared sounds and particles.
/// </summary>
public class GamePageManager : BasePageManager
{
    /// <summary>
    /// The page of the running scene, set in OnEnable so it is there before any Start.
    /// </summary>
    public static GamePageManager gamePageInstance;

    [HideInInspector]
    public bool STEP_1 = false;
    [HideInInspector]
    public bool STEP_2 = false;
    [HideInInspector]
    public bool STEP_3 = false;
    [HideInInspector]
    public bool STEP_4 = false;
    [HideInInspector]
    public bool STEP_5 = false;
    [HideInInspector]
    public bool STEP_6 = false;

    [Header("Preload")]
    [Tooltip("Asset paths put in loadedTexture2D before Init.")]
    public string[] preloadTextures = new string[0];

    [Header("Particles")]
    public Particle2DSystem successSmallParticle;
    public Particle2DSystem successParticle;
    public Particle2DSystem selectionSparkleParticle;

    private const int GENERAL_SOUND_COUNT = 3;

    private void OnEnable()
    {
        gamePageInstance = this;
    }

    private IEnumerator Start()
    {
        foreach (string path in preloadTextures)
        {
            loadedTexture2D[path] = BaseView.ReadTexture(path);
        }

        Init();

        UnlockManager unlock = UnlockManager.instance;
        if (unlock.GetUnlockContents())
        {
            OnUnlockContents();
        }
        if (unlock.GetUnlockAllLevel())
        {
            OnUnlockLevels();
        }
        if (unlock.GetUnlockFullVersion())
        {
            OnUnlockFull();
        }
        if (unlock.GetUnlockNoAds())
        {
            OnUnlockNoAds();
        }

        // The page is ready: the loading screen goes, and the page starts a frame later.
        Loading.Remove();
        yield return null;

        OnLoadingRemoved();
        StartShowUI();
    }

    /// <summary>
    /// Starts ShowUI on the page's uiController field where its type has one.
    /// </summary>
    private void StartShowUI()
    {
        FieldInfo field = GetType().GetField("uiController");
        MonoBehaviour ui = field == null ? null : field.GetValue(this) as MonoBehaviour;
        MethodInfo showUI = ui == null ? null : ui.GetType().GetMethod("ShowUI", Type.EmptyTypes);
        if (showUI != null)
        {
            ui.StartCoroutine((IEnumerator)showUI.Invoke(ui, null));
        }
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnLoadingRemoved()
    {
    }

    protected virtual void OnUnlockContents()
    {
    }

    protected virtual void OnUnlockLevels()
    {
    }

    protected virtual void OnUnlockFull()
    {
    }

    protected virtual void OnUnlockNoAds()
    {
    }

    /// <summary>
    /// Runs the unlock hooks of a purchase just paid (IapPopUp). The full version opens levels and
    /// contents too.
    /// </summary>
    public void OnPurchased(IapPopUp.IapShopType shopType)
    {
        switch (shopType)
        {
            case IapPopUp.IapShopType.Full_Level:
                OnUnlockLevels();
                break;
            case IapPopUp.IapShopType.Full_Contents:
                OnUnlockContents();
                BasePopUp.UnlockContentsOfOpenPopUps();
                break;
            case IapPopUp.IapShopType.No_Ads:
                OnUnlockNoAds();
                break;
            case IapPopUp.IapShopType.Full_Version:
                OnUnlockFull();
                OnUnlockLevels();
                OnUnlockContents();
                BasePopUp.UnlockContentsOfOpenPopUps();
                break;
        }
    }

    /// <summary>
    /// levelName is "Level" and its number. The level is open when the map reached it or all levels
    /// are bought: onUnlocked runs now. Otherwise the all-levels shop opens and onUnlocked runs only
    /// when that purchase is paid.
    /// </summary>
    protected void ShowSceneLock(string levelName, Action onUnlocked)
    {
        int level = int.Parse(levelName.Substring(5));
        if (level <= UnlockManager.instance.GetUnlockMapLevel() || UnlockManager.instance.GetUnlockAllLevel())
        {
            onUnlocked();
        }
        else
        {
            IapPopUp.Show(IapPopUp.IapShopType.Full_Level, onUnlocked);
        }
    }

    /// <summary>
    /// The shop button: opens the full version shop.
    /// </summary>
    public void ShowShop()
    {
        IapPopUp.Show(IapPopUp.IapShopType.Full_Version);
    }

    /// <summary>
    /// The map and OK buttons: back to the map.
    /// </summary>
    public void BackToMap()
    {
        Loading.Create("MapPage");
    }

    /// <summary>
    /// A black screen over the page. fadeOut: starts black and fades away (entering the page);
    /// otherwise fades to black and stays until the scene goes.
    /// </summary>
    public void ShowBlackLayer(bool fadeOut)
    {
        Image layer = BlockLayer.CreateScreenLayer("BlackLayer", fadeOut ? Color.black : Color.clear);
        layer.raycastTarget = false;
        if (fadeOut)
        {
            layer.DOFade(0f, 0.5f).OnComplete(() => Destroy(layer.gameObject));
        }
        else
        {
            layer.DOFade(1f, 0.5f);
        }
    }

    public void PlayClickIconsSound()
    {
        AudioManager.Instance.PlaySoundEffect("UI/click_icons");
    }

    /// <summary>
    /// One of the cheering sounds "UI/general_1".."UI/general_3", picked at random.
    /// </summary>
    public void PlayGeneralRandomSound()
    {
        AudioManager.Instance.PlaySoundEffect("UI/general_" + UnityEngine.Random.Range(1, GENERAL_SOUND_COUNT + 1));
    }

    /// <summary>
    /// The small success sound, and its particle at pos when the page has one.
    /// </summary>
    public void PlaySuccessSmallParticle(Vector3 pos)
    {
        AudioManager.Instance.PlaySoundEffect("Effect/little_success");
        PlayParticle(successSmallParticle, pos);
    }

    /// <summary>
    /// The big success sound, and its particle where it stands when the page has one.
    /// </summary>
    public void PlaySucessParticle()
    {
        AudioManager.Instance.PlaySoundEffect("Effect/success");
        if (successParticle != null)
        {
            successParticle.Play();
        }
    }

    /// <summary>
    /// The selection sparkle sound, and its particle at pos when the page has one.
    /// </summary>
    public void PlaySelectionSparkleParticle(Vector3 pos)
    {
        AudioManager.Instance.PlaySoundEffect("Effect/sparkle");
        PlayParticle(selectionSparkleParticle, pos);
    }

    private void PlayParticle(Particle2DSystem particle, Vector3 pos)
    {
        if (particle != null)
        {
            particle.transform.position = pos;
            particle.Play();
        }
    }
}
