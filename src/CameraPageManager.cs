/*
 * Sets up the page's view controller in the base class's Init hook. When loading is removed, it
 * enters a module and shows a scene lock, and the lock's callback runs a timed start sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraPageManager : GamePageManager
{
    public static CameraPageManager Instance;

    public CameraViewController viewController;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        viewController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule("libiistyle_minigame_photoshoot", false);
        this.ShowSceneLock("Level5", () =>
        {
            StartCoroutine(StartGame());
        });

    }

    IEnumerator StartGame()
    {
        viewController.ShowModels();
        AudioManager.Instance.PlaySoundEffect("lv5/0");
        // This wait uses scaled time, so a timeScale of zero stalls the start.
        yield return new WaitForSeconds(2f);
        viewController.StartGame();
    }
}
