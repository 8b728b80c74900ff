/*
 * Runs the dress-up page by wiring its UI and view controllers into the base page's lifecycle
 * hooks. Awake publishes the instance so other scripts can reach it through Instance. After
 * loading is removed, it enters a module and shows a scene lock, and that lock's callback plays a
 * voice and slides in the models. CheckCompleteAll reads six step flags, switches the menu once
 * when all are set, and shows a bench check mark for each set flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class DressPageManager : GamePageManager
{
    public static DressPageManager Instance;
    public DressUIController uiController;
    public DressViewController viewController;

    [HideInInspector]
    public bool isComplete = false;

    private void Awake()
    {
        DressPageManager.Instance = this;
    }

    protected override void Init()
    {
        uiController.Init();
        viewController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule("libiistyle_core_dressup", false);

        ShowSceneLock("Level4", () => {
            AudioManager.Instance.PlaySoundEffect("lv4/0");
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
        // For example, if steps 1–5 are set and STEP_6 is not, the menu stays put while check
        // marks 0–4 are shown.
        if (!isComplete && STEP_1 && STEP_2 && STEP_3 && STEP_4 && STEP_5 && STEP_6)
        {
            isComplete = true;
            uiController.ShowCompleteOneModelMenu();
        }
        // Marks are requested again on every call, but ShowBenchBtnOK skips any that are already
        // grown, so repeated calls do not restart them.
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
        if (STEP_6)
        {
            uiController.ShowBenchBtnOK(5);
        }
    }
}
