/*
 * Runs the spa page's lifecycle on top of the base page manager. Init prepares the view controller
 * before the UI controller. Once the loading screen is removed, it enters a named module, plays
 * the opening voice and shows the models. The content and level unlock callbacks are passed to the
 * UI controller.
 */
using UnityEngine;
using DG.Tweening;

public class SpaPageManager : GamePageManager
{
    public static SpaPageManager Instance;

    public SpaViewController viewController;
    public SpaUIController uiController;


    [HideInInspector]
    public int m_pageId = 1;

    void Awake()
    {
        // Set in Awake, so other scripts can use Instance from then on. The last manager to wake
        // is the one it points to.
        Instance = this;
    }

    protected override void Init()
    {
        viewController.Init();

        uiController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule("libiistyle_core_spa");

        AudioManager.Instance.PlaySoundEffect("lv1/0");

        viewController.ShowModels();
    }

    protected override void OnUnlockContents()
    {
        uiController.UnlockToolsAndDecoras();
    }


    protected override void OnUnlockLevels()
    {
        uiController.UnlockLevels();
    }

    protected override void OnUnlockFull()
    {
    }

    protected override void OnUnlockNoAds()
    {
    }

    public bool CheckLevelComplete(bool showChangeAnim = true)
    {
        return false;
    }
}
