/*
 * Entry point for the hand scene: it exposes itself through a static Instance set in Awake and
 * starts the view in Init. Once loading is removed, it opens the scene lock and shows the models.
 * CheckCompleteAll shows bench check marks for steps 1 to 4 and opens the completion menu once all
 * five steps are done.
 */
using UnityEngine;

public class HandPageManager : GamePageManager
{
    public static HandPageManager Instance;
    public HandViewController viewController;
    public HandUIController uiController;

    [HideInInspector]public bool isComplete = false;

    void Awake(){
        Instance = this;
    }

    protected override void Init(){
        viewController.Init ();
    }

    protected override void OnLoadingRemoved(){
        ModuleManager.Instance.EnterModule("libiistyle_core_manicure");
        ShowSceneLock("Level6", () => {
            AudioManager.Instance.PlaySoundEffect ("lv6/0", 1f, 0f);
            viewController.ShowModels();
        });
    }

    public void CheckCompleteAll(){
        if(STEP_1 && STEP_2 && STEP_3 && STEP_4 && STEP_5){
            isComplete = true;
            uiController.ShowCompleteOneModelMenu();
        }

        // Each bench mark depends only on its own step, so marks show up as steps finish; STEP_5
        // has no bench mark.
        if(STEP_1) uiController.ShowBenchBtnOK(0);
        if(STEP_2) uiController.ShowBenchBtnOK(1);
        if(STEP_3) uiController.ShowBenchBtnOK(2);
        if(STEP_4) uiController.ShowBenchBtnOK(3);
    }
}
