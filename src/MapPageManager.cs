/*
 * Page manager for the map scene. It publishes itself through the static Instance in Awake and
 * forwards Init and unlock notifications to the view and UI controllers. When loading finishes it
 * chooses the music and overlay, enters the map module and may show the rating popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BubbleUniversal;

public class MapPageManager : GamePageManager {
    public static MapPageManager Instance;

    [Space]
    public MapPageViewController viewController;
    public MapUIController uiController;

    private void Awake() {
        Instance = this;
    }

    protected override void Init() {
        viewController.Init();
        uiController.Init();
    }

    protected override void OnLoadingRemoved() {
        bool _needLoadBgMusic = true;
        // Arriving from the home page consumes the flag, plays a sound effect and tells the module
        // not to load background music; any other arrival shows the black layer.
        if (HomePageManager.m_isEnteredHome) {
            HomePageManager.m_isEnteredHome = false;
            _needLoadBgMusic = false;
            AudioManager.Instance.PlaySoundEffect("Map/0");
        }
        else {
            ShowBlackLayer(true);
        }

        ModuleManager.Instance.EnterModule("libiistyle_map", _needLoadBgMusic);

        int lvCompleteCount = UnlockManager.instance.GetLvCompleteCount();
        // The popup shows at 4, 8, 12… completed levels, never at 0, and only while GetRateused is
        // false.
        if (lvCompleteCount > 0 && lvCompleteCount % 4 == 0 && !UnlockManager.instance.GetRateused()) {
            BasePopUp.Show<RateUsPopUp>("RateUsPopUp");
        }

        StartGameView();
    }

    public void StartGameView() {
    }

    protected override void OnUnlockFull() {
        uiController.HideShopBtn();
    }


    protected override void OnUnlockLevels() {
        uiController.UnlockLevels();
        viewController.UnlockLevels();
    }
}
