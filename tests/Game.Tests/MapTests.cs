/*
 * Checks the map page through Runner and Engine: which level buttons are open, the delayed level
 * load, the background's scrolling, the rate us popup and the store button. MapWith boots, applies
 * the given progress, then Reopen reloads MapPage so that progress is read when the page starts.
 * OpenButtons and X read the current map state, and Routines reads a behaviour's running
 * coroutines by reflection. Tests clear Runner.Lines just before an action so their assertions see
 * only the log lines that action produced.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The map's jobs: progress, opening a level, the background, rate us, the store.
/// </summary>
public class MapTests
{
    /// <summary>
    /// The button number is appended, so Buttons + 4 names the Level4 button.
    /// </summary>
    const string Buttons = "map/bg/btnContainer/Level";

    /// <summary>A new run with that progress, then the map opened anew, as coming back from a level.</summary>
    static void MapWith(Action progress)
    {
        Runner.Boot();
        progress();
        Reopen();
    }

    static void Reopen()
    {
        Loading.Create("MapPage");
        Runner.Wait(0.5f);
    }

    static int[] OpenButtons()
    {
        // A button counts as open when its collider is enabled; buttons 1 to 7 are checked in
        // order, giving e.g. {1, 2, 3, 4} at map level 4.
        return Enumerable.Range(1, 7).Where(i => Runner.Find(Buttons + i).GetComponent<BoxCollider2D>().enabled).ToArray();
    }

    static float X()
    {
        // The background's world x, used to follow its scrolling.
        return Runner.Find("map/bg").transform.position.x;
    }

    static void Buy(IapPopUp.IapShopType type)
    {
        // There is no wait after the tap, so callers reopen the map or assert straight away.
        Store.GrantForTest(type.ToString());
        Runner.Wait(0.4f);
        Runner.Tap("IapPopUp/container/Buy");
    }

    /// <summary>The routines running on a behaviour, by method name (read from the engine stand-in).</summary>
    static string[] Routines(MonoBehaviour behaviour)
    {
        var flags = BindingFlags.NonPublic | BindingFlags.Instance;
        // The private coroutine list on MonoBehaviour; each entry's m_Routine holds the iterator,
        // whose type name carries the method name in angle brackets, which is what the "<ShowUI>"
        // check matches.
        var list = (IList)typeof(MonoBehaviour).GetField("m_Coroutines", flags).GetValue(behaviour);
        var routine = typeof(Coroutine).GetField("m_Routine", flags);
        return list.Cast<object>().Select(c => routine.GetValue(c).GetType().Name).ToArray();
    }

    [Fact]
    public void ButtonsOpenUpToTheMapLevelOrAllWhenBoughtAndTheMapStartsOnTheNewest()
    {
        Runner.Boot();
        Assert.Equal(new[] { 1 }, OpenButtons());

        UnlockManager.instance.SetMapLevel(4);
        Runner.Lines.Clear();
        Loading.Create("MapPage");
        // One frame at 30 frames a second.
        Runner.Wait(1 / 30f);
        // The page is ready: loading goes; a frame later the map's music and its UI start.
        Assert.False(Loading.IsShowing);
        Assert.DoesNotContain("sound music/libiistyle_map", Runner.Lines);
        var ui = MapPageManager.Instance.uiController;
        Assert.DoesNotContain(Routines(ui), r => r.Contains("<ShowUI>"));
        Runner.Wait(1 / 30f);
        Assert.Equal("libiistyle_map", ModuleManager.Instance.currentModule);
        Assert.Contains("sound music/libiistyle_map", Runner.Lines);
        Assert.Contains(Routines(ui), r => r.Contains("<ShowUI>"));

        Assert.Equal(new[] { 1, 2, 3, 4 }, OpenButtons());
        // Compared to 3 decimals: the map is scrolled so the newest open button, Level4, sits at x
        // 0.
        Assert.Equal(0, Runner.Find(Buttons + 4).transform.position.x, 3);

        IapPopUp.Show(IapPopUp.IapShopType.Full_Level);
        Buy(IapPopUp.IapShopType.Full_Level);
        Reopen();
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, OpenButtons());
        // After buying all levels the map still centres on Level4, the map level, not on Level7.
        Assert.Equal(0, Runner.Find(Buttons + 4).transform.position.x, 3);
    }

    [Fact]
    public void AnOpenButtonPlaysItsSoundsBlocksInputAndLoadsItsLevelThreeSecondsLater()
    {
        MapWith(() => UnlockManager.instance.SetMapLevel(2));
        Runner.Lines.Clear();
        Runner.Tap(Buttons + 3);
        // Level3 is above map level 2, so the tap does nothing and logs nothing.
        Assert.Empty(Runner.Lines);

        Runner.Tap(Buttons + 2);
        Assert.Equal(new[] { "ChangeScene 2", "sound UI/button_press", "sound Map/2" }, Runner.Lines);
        float tapped = Time.time;
        Runner.Tap(Buttons + 1);
        // A second tap while the load is pending adds no lines, so input stays blocked.
        Assert.Equal(3, Runner.Lines.Count);

        // Steps until a scene is requested, capped at 4 seconds so the loop ends even if none ever
        // is.
        while (Engine.PendingScene == null && Time.time < tapped + 4)
        {
            Engine.Step();
        }
        Assert.Equal("Level2", Engine.PendingScene);
        Assert.True(Loading.IsShowing);
        // The load comes 3 seconds after the tap, allowing about one frame either way.
        Assert.InRange(Time.time - tapped, 2.9f, 3.01f);
    }

    [Fact]
    public void TheBackgroundDriftsTurnsFollowsDragsAndResumesOnceAllLevelsAreOpen()
    {
        Runner.Boot();
        // Map level 1: it starts at its right limit and waits 2 s before drifting.
        float max = X();
        // A drag that starts on the shop button does not move the map.
        Runner.Drag("Canvas/shopBtn", "map/bg/0");
        Assert.Equal(max, X());
        Runner.Drag("map/bg", "map/bg/7");
        // The background is clamped at its right limit, so this drag leaves it at max.
        Assert.Equal(max, X());
        Runner.Drag("map/bg", "map/bg/2");
        Assert.Equal(max - 3, X(), 3);

        // The last swipe was to the left.
        Runner.Wait(2);
        float x = X();
        Runner.Wait(1);
        // After 2 idle seconds it drifts 0.5 units a second in the direction of the last swipe,
        // here left.
        Assert.Equal(x - 0.5f, X(), 3);
        Runner.Drag("map/bg", "map/bg/4");
        x = X();
        Runner.Wait(1);
        // A swipe to the right turns the drift, so x now grows by 0.5 a second.
        Assert.Equal(x + 0.5f, X(), 3);

        // Every level open; play a level (any scene will do) and come back.
        UnlockManager.instance.SetMapLevel(8);
        // Known scenes load as before, and Level1 is accepted too so the tapped level loads.
        Engine.SceneLoader = name => SceneBook.Build(name) || name == "Level1";
        Runner.Tap(Buttons + 1);
        x = X();
        Runner.Wait(3.2f);
        Assert.Equal("Level1", Engine.ActiveScene);
        Reopen();
        // Back on the map, the drift resumes from about where it was, within 0.3 units.
        Assert.InRange(X(), x, x + 0.3f);

        // Still to the right, up to the limit, and back.
        float top = X();
        // Eight seconds at 30 steps a second, tracking the largest x reached.
        for (int i = 0; i < 8 * 30; i++)
        {
            Engine.Step();
            top = Mathf.Max(top, X());
        }
        Assert.InRange(top, max, max + 0.02f);
        // It reaches the right limit, within 0.02, and then turns back by more than half a unit.
        Assert.True(X() < top - 0.5f);
    }

    [Fact]
    public void RateUsShowsAfterEveryFourthLevelUntilRated()
    {
        MapWith(() => { for (int i = 0; i < 3; i++) UnlockManager.instance.SaveLvCompleteCount(); });
        // Three completed levels are not enough; the fourth brings the popup.
        Assert.DoesNotContain("popup RateUsPopUp", Runner.Lines);

        UnlockManager.instance.SaveLvCompleteCount();
        Reopen();
        Assert.Contains("popup RateUsPopUp", Runner.Lines);
        Runner.Tap("RateUsPopUp/container/Later");
        Runner.Lines.Clear();
        Reopen();
        // Later only hides the popup, so it returns on the next visit.
        Assert.Contains("popup RateUsPopUp", Runner.Lines);
        Runner.Tap("RateUsPopUp/container/Rate");
        Runner.Wait(0.1f);
        Assert.Null(GameObject.Find("RateUsPopUp"));
        Assert.True(UnlockManager.instance.GetRateused());

        for (int i = 0; i < 4; i++) UnlockManager.instance.SaveLvCompleteCount();
        Runner.Lines.Clear();
        Reopen();
        // After Rate, even four more completions bring no popup.
        Assert.DoesNotContain("popup RateUsPopUp", Runner.Lines);
    }

    [Fact]
    public void TheShopButtonOpensTheStoreAndOnlyAPaidPurchaseUnlocks()
    {
        Runner.Boot();
        Runner.Wait(0.1f);
        GameObject shopBtn = Runner.Find("Canvas/shopBtn");
        Runner.Lines.Clear();
        Runner.Tap("Canvas/shopBtn");
        // The tap logs its two sounds and then opens the store on the full version shop.
        Assert.Equal(new[] { "sound UI/button_common", "sound Map/8", "popup IapPopUp" }, Runner.Lines);
        Assert.Equal(IapPopUp.IapShopType.Full_Version, IapPopUp.Instance.shopType);

        Runner.Wait(0.4f);
        Runner.Tap("IapPopUp/container/Buy");
        Assert.NotNull(IapPopUp.Instance);
        // Without a grant Buy leaves the popup open and unlocks nothing.
        Assert.False(UnlockManager.instance.GetUnlockFullVersion());
        Runner.Tap("IapPopUp/container/Close");

        IapPopUp.Show(IapPopUp.IapShopType.Full_Level);
        Buy(IapPopUp.IapShopType.Full_Level);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, OpenButtons());
        // Buying all levels opens every button but keeps the shop button; only the full version
        // hides it.
        Assert.True(shopBtn.activeSelf);

        Runner.Tap("Canvas/shopBtn");
        Buy(IapPopUp.IapShopType.Full_Version);
        Assert.Null(IapPopUp.Instance);
        Assert.False(shopBtn.activeSelf);
    }
}
