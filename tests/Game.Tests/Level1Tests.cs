/*
 * Drives the Level1 scene through Runner as a player would: Boot loads it, Tap and Drag send the
 * pointer to objects named by path, and Wait lets seconds pass so delayed steps settle. Checks
 * read state back from the text Runner.Show gives for an object, from the logged lines in
 * Runner.Lines, from UnlockManager, or from components found by path. Pages are reached by playing
 * their steps (Treat) or by calling ChangeNextPage directly (SkipTo), so a test can start on any
 * page.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level1, the spa: both girls treated through the six bench pages, and the rules it rests on.
/// </summary>
public class Level1Tests
{
    /// <summary>
    /// Drag prefixes every tool name with this, so "page1/Bubble/Tool1" becomes
    /// "Canvas/bottom/firstBar/page1/Bubble/Tool1".
    /// </summary>
    const string Bar = "Canvas/bottom/firstBar/";

    static void Pick(int girl)
    {
        Runner.Tap("model" + girl + "/Touch");
        Runner.Wait(2);
    }

    /// <summary>
    /// seconds is how long Runner.Drag takes over the drag; wait is the time let pass afterwards,
    /// half a second by default.
    /// </summary>
    static void Drag(string tool, string target, float seconds = 0, float wait = 0.5f)
    {
        Runner.Drag(Bar + tool, target, seconds);
        Runner.Wait(wait);
    }

    // The bench turned to page as its steps would turn it.
    static void SkipTo(int page)
    {
        // Page 1 is the start, so SkipTo(5) turns four times, with 1.5 seconds after each turn.
        for (int i = 1; i < page; i++)
        {
            SpaPageManager.Instance.uiController.ChangeNextPage();
            Runner.Wait(1.5f);
        }
    }

    /// <summary>
    /// A step counts as done when its OK mark shows at full scale (1,1,1).
    /// </summary>
    static bool Done(int step) => Runner.Show("Canvas/right/secondBar/showBar/step" + step + "/OK").Contains("scale=(1,1,1)");

    static int Count(string line) => Runner.Lines.Count(x => x == line);

    /// <summary>
    /// Plays every bench step for girl g in page order, then taps back; both eyemask pads go on
    /// before the eye taps, the five pimples before the five swabs, and each girl uses her own nose
    /// strip ("Strip" + g).
    /// </summary>
    static void Treat(int g)
    {
        string m = "model" + g + "/spa/";
        Pick(g);
        Drag("page1/Bubble/Tool1", m + "mask/mainPainter", 2, 2);
        Drag("page1/Shower/Shower", m + "mask/mainPainter", 2, 2);
        Drag("page2/Mask/Tool1", m + "mask/mainPainter", 2, 2);
        Drag("page2/Shower/Shower", m + "mask/mainPainter", 2, 2);
        Drag("page3/EyeMask/Pad1", m + "eyemask/colliderLeft");
        Drag("page3/EyeMask/Pad2", m + "eyemask/colliderRight");
        Runner.Tap(m + "eyemask/left");
        Runner.Tap(m + "eyemask/right");
        Runner.Wait(2);
        for (int i = 0; i < 5; i++) Drag("page3/Ance/Pimple", m + "ance/a" + i);
        for (int i = 0; i < 5; i++) Drag("page3/Ance/Swab", m + "ance_lump/a" + i);
        Runner.Wait(4);
        Drag("page4/Nose/Strip" + g, m + "heitou", 0, 5);
        Drag("page5/Steam/Steamer", m + "wrinkle", 11);
        Drag("page5/Steam/Pen", m + "blackeye/b0");
        Drag("page5/Steam/Pen", m + "blackeye/b1", 0, 3);
        Drag("page6/Foundation/Foundation", m + "freckle", 0, 4);
        Drag("page6/Foundation/Tan", m + "tan/Painter", 2, 2);
        Runner.Tap("Canvas/backBtn");
        Runner.Wait(2);
    }

    [Fact]
    public void BothGirlsTreatedOpenMapLevel2()
    {
        Runner.Boot("Level1");
        Runner.Wait(3);
        Treat(1);
        // After one girl the last step is done and her Touch collider is off, but okBtn stays
        // inactive and the unlock level is still 1.
        Assert.True(Done(6));
        Assert.Contains("BoxCollider2D off", Runner.Show("model1/Touch"));
        Assert.Contains("inactive", Runner.Show("Canvas/okBtn"));
        Assert.Equal(1, UnlockManager.instance.GetUnlockMapLevel());

        Treat(2);
        // Scribble Over is logged once per mask page, so two after both girls.
        Assert.Equal(2, Count("Scribble Over"));
        Assert.Contains("inactive", Runner.Show("model2/spa/mask/sunburn"));
        Assert.Equal(2, UnlockManager.instance.GetUnlockMapLevel());
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
        Runner.Tap("Canvas/okBtn");
        Runner.Wait(2);
        // ErrorCount counts Debug.LogError calls over the whole run, so 0 means none were logged.
        Assert.Equal("MapPage", Engine.ActiveScene);
        Assert.Contains("BoxCollider2D on", Runner.Show("map/bg/btnContainer/Level2"));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void FoamIsDoneOnceWhenEveryPointIsCovered()
    {
        Runner.Boot("Level1");
        Runner.Wait(3);
        Pick(1);
        // Painting tempPainter adds bubbles to bubblecontainer without logging OnAddBubbleOver;
        // only the 3-second drag over mainPainter logs it, exactly once.
        Drag("page1/Bubble/Tool1", "model1/spa/mask/tempPainter");
        Assert.Equal(0, Count("OnAddBubbleOver"));
        Assert.True(GameObject.Find("model1/spa/mask/bubblecontainer").transform.childCount > 0);

        Drag("page1/Bubble/Tool1", "model1/spa/mask/mainPainter", 3);
        Assert.Equal(1, Count("OnAddBubbleOver"));
    }

    [Fact]
    public void MaskProgressCountsPaintThenWashFromTheReset()
    {
        Runner.Boot("Level1");
        Runner.Wait(3);
        Pick(1);
        // Taken before the page turns so its Progress can be read after each drag.
        var check = GameObject.Find("model1/spa/mask/mainPainter").GetComponent<PaintCompleteChecker>();
        SkipTo(2);
        Drag("page2/Mask/Tool1", "model1/spa/mask/mainPainter", 2, 2);
        Assert.Equal(1, Count("Scribble Over"));
        // With the mask painted (one Scribble Over), Progress reads 0: it restarts for the wash.
        Assert.Equal(0, check.Progress);

        // A half-second shower gives partial progress and no OnShowerCleanMaskOver; StartsWith is
        // used because that line may carry more text after the name.
        Drag("page2/Shower/Shower", "model1/spa/mask/mainPainter", 0.5f);
        Assert.InRange(check.Progress, 0.01f, 0.79f);
        Assert.Equal(0, Runner.Lines.Count(x => x.StartsWith("OnShowerCleanMaskOver")));
        Drag("page2/Shower/Shower", "model1/spa/mask/mainPainter", 2, 2);
        Assert.Equal(1, Runner.Lines.Count(x => x.StartsWith("OnShowerCleanMaskOver")));
        Assert.True(Done(2));
    }

    [Fact]
    public void SteamIsOverAfter300Hovers()
    {
        Runner.Boot("Level1");
        Runner.Wait(3);
        Pick(1);
        var view = SpaPageManager.Instance.viewController;
        var tool = view.steamTool;
        var wrinkle = GameObject.Find("model1/spa/wrinkle");
        // Sets the tool's collider to the wrinkle's and calls OnHoverSteamTool directly, so no
        // drag or time is needed.
        tool.currentCollider = wrinkle.GetComponent<BoxCollider2D>();
        // After 300 hovers the bar is full but colliders[0] is still set; the 301st hover clears
        // it and turns the wrinkle's collider off.
        for (int i = 0; i < 300; i++) view.OnHoverSteamTool(tool);
        Assert.Equal(1f, SpaPageManager.Instance.uiController.progressBar.fillAmount);
        Assert.NotNull(tool.colliders[0]);

        view.OnHoverSteamTool(tool);
        Assert.Null(tool.colliders[0]);
        Assert.False(tool.currentCollider.enabled);
    }

    [Fact]
    public void PenBeforeSteamAndTanBeforeFoundationFinishThePages()
    {
        Runner.Boot("Level1");
        Runner.Wait(3);
        Pick(1);
        SkipTo(5);
        // Pen first: both blackeye drags alone leave page 5 unfinished, and the 11-second steam
        // drag then finishes it.
        Drag("page5/Steam/Pen", "model1/spa/blackeye/b0");
        Drag("page5/Steam/Pen", "model1/spa/blackeye/b1", 0, 3);
        Assert.False(Done(5));
        Drag("page5/Steam/Steamer", "model1/spa/wrinkle", 11, 3);
        Assert.True(Done(5));

        // Tan first: backBtn stays inactive until the foundation is on; the leading space in "
        // active" keeps the match off "inactive".
        Drag("page6/Foundation/Tan", "model1/spa/tan/Painter", 2, 2);
        Assert.Contains("inactive", Runner.Show("Canvas/backBtn"));
        Drag("page6/Foundation/Foundation", "model1/spa/freckle", 0, 4);
        Assert.Contains(" active", Runner.Show("Canvas/backBtn"));
        Assert.True(Done(6));
    }
}
