/*
 * Drives the game through Runner taps, drags and waits to check that locked content opens a
 * purchase popup instead of working, and that buying unlocks it. Both tests take the same path:
 * boot, reach the locked control, try it, check that the popup opened and nothing changed, tap Buy
 * with no grant (the popup stays and the lock stays active), then grant the product and buy again.
 * Each ends by recreating the level with Loading.Create, reading the lock from the page manager
 * and requiring Engine.ErrorCount to be zero.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The locked items: a press opens the shop, which answers unpaid; bought, they open in place and
/// stay open on the next visit.
/// </summary>
public class LockedItemsTests
{
    /// <summary>
    /// With a product name the store grant is made first, so the Buy tap succeeds; with null the
    /// tap finds no grant and the callers expect the popup to stay open. The waits around the tap
    /// let the popup and the purchase result run before the caller asserts.
    /// </summary>
    static void Buy(string product)
    {
        if (product != null) Store.GrantForTest(product);
        Runner.Wait(0.4f);
        Runner.Tap("IapPopUp/container/Buy");
        Runner.Wait(0.5f);
    }

    [Fact]
    public void ALockedToolOpensTheLevelsShopAndWorksOnceBought()
    {
        const string tool = "Canvas/bottom/firstBar/page1/Bubble/Tool2";
        Runner.Boot();
        Runner.Tap("map/bg/btnContainer/Level1");
        Runner.Wait(6);
        Runner.Tap("model1/Touch");
        Runner.Wait(2);
        // Kept so the test can check that the drag on a locked tool leaves it where it started.
        Vector3 home = Runner.Find(tool).transform.position;
        Runner.Drag(tool, "model1/spa/mask/mainPainter", 2);
        Assert.Contains("popup IapPopUp", Runner.Lines);
        Assert.Equal(home, Runner.Find(tool).transform.position);
        // No bubble was added, so the locked tool had no effect on the model.
        Assert.Equal(0, Runner.Find("model1/spa/mask/bubblecontainer").transform.childCount);
        Buy(null);
        Assert.True(IapPopUp.Instance);
        // The leading space matters: " active" is not a substring of " inactive", so this passes
        // only while the lock is shown.
        Assert.Contains(" active", Runner.Show(tool + "/lock"));

        Buy("Full_Level");
        Assert.False(IapPopUp.Instance);
        Assert.Contains(" inactive", Runner.Show(tool + "/lock"));
        Runner.Drag(tool, "model1/spa/mask/mainPainter", 3);
        Runner.Wait(2);
        Assert.Contains("OnAddBubbleOver", Runner.Lines);

        // Reloading the level checks that the unlock outlives the page; both the flag and the icon
        // must be clear.
        Loading.Create("Level1");
        Runner.Wait(3);
        var bottle = SpaPageManager.Instance.viewController.bubbleTool2;
        Assert.False(bottle.isLocked || bottle.lockIcon.activeSelf);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ALockedIconOpensTheContentsShopInsteadOfItsItem()
    {
        const string girl = "MakeupPageManager/view/Container/girls/model1";
        const string bench = "Canvas/ui/right/bench/";
        const string icon = bench + "secondBar/content/lipBar/lip_3";
        Runner.Boot();
        // Map level 3 makes Level3 reachable, yet lip_3 stays locked because it belongs to the
        // contents purchase.
        UnlockManager.instance.SetMapLevel(3);
        Loading.Create("Level3");
        Runner.Wait(2);
        Runner.Tap(girl + "/Touch");
        Runner.Wait(2);
        Runner.Tap(bench + "lip");
        Runner.Wait(1);
        Runner.Tap(icon);
        Assert.Contains("popup IapPopUp", Runner.Lines);
        Assert.Equal(IapPopUp.IapShopType.Full_Contents, IapPopUp.Instance.shopType);
        // The locked icon recorded no lip, and the ok button stays at zero scale, so nothing was
        // applied.
        Assert.False(ModelController.m_recordId1.ContainsKey("lip"));
        Assert.Contains("scale=(0,0,0)", Runner.Show(bench + "lip/ok"));
        Buy(null);
        // An unpaid Buy leaves the popup open, so it is closed by hand before retrying.
        Runner.Tap("IapPopUp/container/Close");
        Runner.Wait(0.5f);
        Assert.False(IapPopUp.Instance);
        Assert.Contains(" active", Runner.Show(icon + "/lock"));

        Runner.Tap(icon);
        Buy("Full_Contents");
        Assert.Contains(" inactive", Runner.Show(icon + "/lock"));
        // Now unlocked, the same tap applies the item: record 3 matches lip_3 and the armature
        // slot loads image 3.
        Runner.Tap(icon);
        Runner.Wait(0.5f);
        Assert.Equal(3, ModelController.m_recordId1["lip"]);
        Assert.Contains("g1_mouth2_x=makeup/lip/lip_x/g1/3.png", Runner.Show(girl + "/armature"));

        Loading.Create("Level3");
        Runner.Wait(2);
        var lip = MakeupPageManager.Instance.uiController.iconBars[4].Find("lip_3").GetComponent<ToolIconButton>();
        Assert.False(lip.isLocked || lip.lockIcon.activeSelf);
        Assert.Equal(0, Engine.ErrorCount);
    }
}
