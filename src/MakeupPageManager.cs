/*
 * Runs the makeup page in the same way as the dress-up page, wiring its UI and view controllers
 * into the base page's lifecycle hooks. Awake publishes Instance. After loading is removed, it
 * enters a module and shows a scene lock, and that lock's callback plays a voice and brings in the
 * models. CheckCompleteAll reads five step flags, switches the menu once when all are set, and
 * shows a bench check mark for each set flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MakeupPageManager : GamePageManager
{
    public static MakeupPageManager Instance;

    public MakeupUIController uiController;
    public MakeupViewController viewController;

    [HideInInspector]
    public bool isComplete = false;

    private void Awake()
    {
        MakeupPageManager.Instance = this;
    }

    protected override void Init()
    {
        uiController.Init();
        viewController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule("libiistyle_core_makeup", false);
        ShowSceneLock("Level3", () => {
            AudioManager.Instance.PlaySoundEffect("lv3/1");
            viewController.ShowModels();
        });
    }

    protected override void OnUnlockContents()
    {
        uiController.UnlockToolsAndDecoras();
    }

    protected override void OnUnlockLevels()
    {
    }

    protected override void OnUnlockFull()
    {
    }

    protected override void OnUnlockNoAds()
    {
    }

    public void CheckCompleteAll()
    {
        // isComplete makes the menu switch happen only once per model, and ResetBench clears it.
        // For example, with steps 1–4 set and STEP_5 unset, only check marks 0–3 appear.
        if (!isComplete && STEP_1 && STEP_2 && STEP_3 && STEP_4 && STEP_5)
        {
            isComplete = true;
            uiController.ShowCompleteOneModelMenu();
        }
        // Check marks are requested again on every call, and ShowBenchBtnOK ignores any that are
        // already grown.
        if (STEP_1)
        {
            uiController.ShowBenchBtnOK(0);
        }
        if (STEP_2)
        {
            uiController.ShowBenchBtnOK(1);
        }
        if (STEP_3)
        {
            uiController.ShowBenchBtnOK(2);
        }
        if (STEP_4)
        {
            uiController.ShowBenchBtnOK(3);
        }
        if (STEP_5)
        {
            uiController.ShowBenchBtnOK(4);
        }
    }
}
