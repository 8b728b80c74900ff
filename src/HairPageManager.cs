/*
 * Runs the hair salon page. On load it enters the salon module, and once the scene lock callback
 * fires it plays an intro clip and slides the two models in. Unlock events go to the UI
 * controller. CheckCompleteAll turns the two step flags set by the view controller into bench OK
 * marks and a completion menu that appears once.
 */
using UnityEngine;

public class HairPageManager : GamePageManager
{
    public static HairPageManager Instance;

    public HairViewController viewController;
    public HairUIController uiController;
    [HideInInspector]
    public bool isComplete = false;


    void Awake()
    {
        // Static handle that the view and UI controllers use to reach this page; the last instance
        // to run Awake is the one stored.
        Instance = this;
    }

    override protected void Init()
    {
        viewController.Init();
        uiController.Init();
    }

    override protected void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule("libiistyle_core_hairsalon", false);
        ShowSceneLock("Level2", () =>
        {
            AudioManager.Instance.PlaySoundEffect("lv2/0");
            viewController.ShowModels();
        });
    }

    override protected void OnUnlockContents()
    {
        uiController.UnlockToolsAndDecoras();
    }

    override protected void OnUnlockLevels()
    {
        uiController.UnlockLevels();
    }

    override protected void OnUnlockFull()
    {
    }

    override protected void OnUnlockNoAds()
    {
    }

    public void CheckCompleteAll()
    {
        // isComplete lets the back-button menu appear only once per model; ResetBench clears it
        // when a new model is picked.
        if (!isComplete && STEP_1 && STEP_2)
        {
            isComplete = true;
            Instance.uiController.ShowCompleteOneModelMenu();
        }

        // The OK marks are checked on every call, separately from the completion menu, so each
        // step's mark shows as soon as that step is done.
        if(STEP_1)
        {
            uiController.ShowBenchBtnOK(0);
        }

        if(STEP_2)
        {
            uiController.ShowBenchBtnOK(1);
        }
    }
}
