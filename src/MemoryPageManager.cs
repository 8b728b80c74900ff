/*
 * Runs the memory minigame page. Awake publishes the instance statically, and when loading is
 * removed the page enters its module and shows the scene lock, whose callback starts the view
 * controller's game. CheckCompleteAll records completion, plays success particles, shows the OK
 * button and saves progress.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MemoryPageManager : GamePageManager {
    #region Singleton
    public static MemoryPageManager Instance;
    
    private void Awake() {
        Instance = this;
    }
    #endregion //Singleton

    public MemoryViewController viewController;
    public MemoryUIController uiController;

    [HideInInspector]
    public bool isComplete = false;

    protected override void Init() {
    }

    protected override void OnLoadingRemoved() {
        ModuleManager.Instance.EnterModule("libiistyle_minigame_memory", false);
        ShowSceneLock("Level7", () => {
            viewController.StartGame();
        });
    }

    protected override void OnUnlockContents() {
        
    }

    protected override void OnUnlockLevels() {
    }
    
    protected override void OnUnlockFull() {
    }

    protected override void OnUnlockNoAds() {
    }

    public void CheckCompleteAll() {
        // MemoryUIController.OnClickMenuOK reads this flag to choose between loading the map page
        // and showing the result board.
        isComplete = true;
        gamePageInstance.PlaySucessParticle();
        uiController.ShowMenuOK();
        UnlockManager.instance.SaveLvCompleteCount();
        UnlockManager.instance.SetMapLevel(8);
    }
}
