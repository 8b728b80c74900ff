/*
 * Checks the rules the map and level tests rest on: the scene lock opened through a test page, the
 * unlock record kept in the prefs, and paint progress raised by strokes and cleared by Reset.
 * Parallel runs are turned off for the assembly because the tests share static state such as
 * UnlockManager.instance, Runner and Engine.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The rules the jobs rest on: the scene lock, the unlock record, painting progress.
/// </summary>
public class Rules
{
    /// <summary>A page that lets the test ask for a level's lock, as a level's page does on start.</summary>
    class LockPage : GamePageManager
    {
        /// <summary>
        /// Calls ShowSceneLock with a callback that sets a flag, runs the engine half a second so
        /// any popup or callback can happen, and reports whether the callback fired.
        /// </summary>
        public bool Open(string level)
        {
            bool opened = false;
            ShowSceneLock(level, () => opened = true);
            Engine.Run(0.5f);
            return opened;
        }
    }

    [Fact]
    public void SceneLockOpensUpToTheMapLevelAndOnlyAPaidPurchaseOpensMore()
    {
        Runner.Boot();
        var page = new GameObject("page").AddComponent<LockPage>();
        UnlockManager.instance.SetMapLevel(3);

        Assert.True(page.Open("Level3"));
        // At map level 3, Level3 opens straight away with no popup.
        Assert.Null(IapPopUp.Instance);

        Assert.False(page.Open("Level4"));
        Assert.NotNull(IapPopUp.Instance);
        IapPopUp.Instance.Buy();
        Engine.Run(0.5f);
        // An unpaid Buy leaves the popup open and all levels still locked.
        Assert.NotNull(IapPopUp.Instance);
        Assert.False(UnlockManager.instance.GetUnlockAllLevel());

        Store.GrantForTest("Full_Level");
        bool opened = false;
        var popup = IapPopUp.Show(IapPopUp.IapShopType.Full_Level, () => opened = true);
        popup.Buy();
        Engine.Run(0.5f);
        // With the grant, Buy runs the callback given to Show and unlocks every level, so Level7
        // opens.
        Assert.True(opened);
        Assert.True(UnlockManager.instance.GetUnlockAllLevel());
        Assert.True(page.Open("Level7"));
    }

    [Fact]
    public void MapLevelNeverLowersAndProgressIsKeptInThePrefs()
    {
        // One prefs file shared by both boots, so the second boot reads what the first saved.
        string prefs = Path.GetTempFileName();
        Runner.Boot("MapPage", prefs);
        Assert.Equal(1, UnlockManager.instance.GetUnlockMapLevel());
        UnlockManager.instance.SetMapLevel(5);
        // The lower value is ignored, so the map level stays 5.
        UnlockManager.instance.SetMapLevel(3);
        UnlockManager.instance.SaveLvCompleteCount();
        UnlockManager.instance.SaveLvCompleteCount();

        Runner.Boot("MapPage", prefs);
        Assert.Equal(5, UnlockManager.instance.GetUnlockMapLevel());
        Assert.Equal(2, UnlockManager.instance.GetLvCompleteCount());
        File.Delete(prefs);
    }

    [Fact]
    public void AStrokeRaisesPaintProgressAndResetBringsItBack()
    {
        Runner.Boot();
        var go = new GameObject("canvas");
        go.AddComponent<SpriteRenderer>();
        var painter = go.AddComponent<RenderTexturePainter>();
        var check = go.AddComponent<PaintCompleteChecker>();
        painter.Init();
        check.Reset();
        Assert.Equal(0, check.Progress);

        // Across the canvas's middle, in screen pixels (the canvas is 2.56 units wide at the centre).
        for (int x = 400; x <= 624; x += 8)
        {
            painter.Drawing(new Vector3(x, 384, 0));
        }
        painter.EndDraw();
        Assert.True(check.Progress > 0);

        // Reset brings progress back to exactly 0.
        check.Reset();
        Assert.Equal(0, check.Progress);
    }
}
