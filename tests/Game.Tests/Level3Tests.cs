/*
 * Tests Level3's makeup. The full run sets map level 3, seeds the hairstyle and colour records
 * Level2 would leave, and enters through Loading.Create as the map would. Each girl is then zoomed
 * in and taken through the five makeup tabs, with the armature, the records and the map level
 * checked along the way. The other tests call ModelController.ShowDressup and
 * MakeupPageManager.CheckCompleteAll directly to pin down the dress defaults, the once-per-girl
 * completion menu and the tick animations, which ResetBench clears.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>
/// Level3, makeup: both girls made up, the map level it opens, and the rules it rests on.
/// </summary>
public class Level3Tests
{
    const string Girls = "MakeupPageManager/view/Container/girls/";
    const string Bench = "Canvas/ui/right/bench/";
    /// <summary>
    /// These are the bench tab names in the order each girl is made up. Each also names its icon
    /// bar "&lt;tool&gt;Bar" and its items "&lt;tool&gt;_&lt;girl&gt;".
    /// </summary>
    static readonly string[] s_tools = { "eyebrow", "eyes", "eyeshadow", "blush", "lip" };

    /// <summary>From the map, with map level 3 reached, as the map's button would.</summary>
    static void Enter()
    {
        Loading.Create("Level3");
        // The 2 s wait lets the loading finish before paths are read.
        Runner.Wait(2);
    }

    [Fact]
    public void BothGirlsMadeUpOpenMapLevel4AndOkGoesToTheMap()
    {
        Runner.Boot();
        UnlockManager.instance.SetMapLevel(3);
        // The hairstyles and colours Level2 left in the record.
        ModelController.m_recordId1["hairstyle"] = 5;
        ModelController.m_recordId1["haircolor"] = 1;
        ModelController.m_recordId2["hairstyle"] = 1;
        ModelController.m_recordId2["haircolor"] = 1;
        Enter();
        // Girl 1's recorded hairstyle 5 shows on the hair5 slot with dress 1, and her hair1 slot
        // is inactive.
        Assert.Contains("hair5=hairpage/hair/5/1.png dress=dressup/dress/dress/1.png", Runner.Show(Girls + "model1/armature"));
        Assert.Contains("hair1_2=hairpage/hair/1_2/1.png", Runner.Show(Girls + "model2/armature"));
        Assert.Contains("inactive", Runner.Show(Girls + "model1/armature/slots/hair1"));

        for (int g = 1; g <= 2; g++)
        {
            Runner.Tap(Girls + "model" + g + "/Touch");
            Runner.Wait(2);
            // Zooming in scales the container to 1.5 and lowers it by 2.4, as the next assertion
            // checks.
            Runner.Tap(Bench + "zoomIn");
            Runner.Wait(1);
            Assert.Contains("pos=(0,-2.4,0) scale=(1.5,1.5,1.5)", Runner.Show("MakeupPageManager/view/Container"));
            foreach (string tool in s_tools)
            {
                // The back button stays inactive until all five tabs have an item.
                Assert.Contains("inactive", Runner.Show("Canvas/ui/backBtn"));
                // Each tab twice: its voice plays once.
                Runner.Tap(Bench + tool);
                Runner.Tap(Bench + tool);
                Runner.Wait(1);
                // Girl g takes item g from every bar, so each girl's sprites and records differ.
                Runner.Tap(Bench + "secondBar/content/" + tool + "Bar/" + tool + "_" + g);
                Runner.Wait(0.5f);
                // The tab's tick reaches full scale half a second after the pick.
                Assert.Contains("scale=(1,1,1)", Runner.Show(Bench + tool + "/ok"));
            }
            Assert.Contains("backBtn active", Runner.Show("Canvas/ui/backBtn"));
            Assert.Contains("eyeshadow_s=makeup/eyeshadow/g" + g + "/eyeshadow_s/" + g + ".png", Runner.Show(Girls + "model" + g + "/armature"));
            Assert.Contains("g1_mouth2_x=makeup/lip/lip_x/g" + g + "/" + g + ".png", Runner.Show(Girls + "model" + g + "/armature"));
            // The lip id is recorded in that girl's own dictionary.
            Assert.Equal(g, (g == 1 ? ModelController.m_recordId1 : ModelController.m_recordId2)["lip"]);
            Runner.Tap(Bench + "zoomOut");
            Runner.Wait(1);
            Assert.Contains("pos=(0,0,0) scale=(1,1,1)", Runner.Show("MakeupPageManager/view/Container"));
            Runner.Tap("Canvas/ui/backBtn");
            Runner.Wait(2);
            // The map level stays 3 after the first girl and becomes 4 only after the second.
            Assert.Equal(g == 1 ? 3 : 4, UnlockManager.instance.GetUnlockMapLevel());
        }
        // The lv3/4 sound plays once per girl.
        Assert.Equal(2, Runner.Lines.Count(x => x == "sound lv3/4"));
        Assert.Contains("okBtn active", Runner.Show("Canvas/ui/okBtn"));

        Runner.Tap("Canvas/ui/okBtn");
        Runner.Wait(2);
        Assert.Equal("MapPage", Engine.ActiveScene);
        // The whole run must end with no errors counted by the engine.
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void ShowDressupPutsAnEmptyRecordInTheDefaultsAndKeepsRecordedSeparates()
    {
        Runner.Boot();
        // Girl 2's record holds separates, while girl 1's record starts empty.
        ModelController.m_recordId2["jacket"] = 2;
        ModelController.m_recordId2["pant"] = 3;
        ModelController model1 = null, model2 = null;
        // The two models are built in one batch, then dressed outside it.
        Engine.BuildBatch(() =>
        {
            model1 = Scenes.Models.Build("girl1", null, 1, -2, null);
            model2 = Scenes.Models.Build("girl2", null, 2, 2, null);
        });
        model1.ShowDressup();
        model2.ShowDressup();

        // Girl 1: hairstyle 1 in colour 1 and dress 1, the dress alone in the record.
        Assert.Contains("hair1=hairpage/hair/1_1/1.png hair1_2=hairpage/hair/1_2/1.png", Runner.Show("girl1/armature"));
        Assert.Contains("dress=dressup/dress/dress/1.png", Runner.Show("girl1/armature"));
        Assert.Contains("inactive", Runner.Show("girl1/armature/slots/hair5"));
        // Girl 1's empty record is filled with dress 1 and zeros for jacket and pant.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { "dress", "jacket", "pant" }.Select(x => ModelController.m_recordId1[x]));
        // Girl 2: hairstyle 5; her separates stay on, with no dress over them.
        Assert.Contains("hair5=hairpage/hair/5/1.png", Runner.Show("girl2/armature"));
        // With no hairstyle recorded girl 2 still shows style 5, and her dress slot is transparent
        // so her jacket and pants show.
        Assert.Contains("dress=transparent", Runner.Show("girl2/armature"));
        Assert.Equal(new[] { 0, 2, 3 }, new[] { "dress", "jacket", "pant" }.Select(x => ModelController.m_recordId2[x]));
    }

    [Fact]
    public void CompletionMenuShowsOncePerGirlUntilTheBenchIsReset()
    {
        Runner.Boot();
        UnlockManager.instance.SetMapLevel(3);
        Enter();
        var page = MakeupPageManager.Instance;
        // Setting all five step flags directly stands in for finishing every tab.
        page.STEP_1 = page.STEP_2 = page.STEP_3 = page.STEP_4 = page.STEP_5 = true;
        page.CheckCompleteAll();
        Assert.True(page.uiController.backBtn.gameObject.activeSelf);

        // A later step on the same girl does not bring the menu back.
        page.uiController.HideMenu();
        // After HideMenu, a second check on the same girl leaves the back button hidden.
        page.CheckCompleteAll();
        Assert.False(page.uiController.backBtn.gameObject.activeSelf);

        // ResetBench clears the step flags, which lets the menu show again once they are all set.
        page.uiController.ResetBench();
        Assert.False(page.STEP_5);
        page.STEP_1 = page.STEP_2 = page.STEP_3 = page.STEP_4 = page.STEP_5 = true;
        page.CheckCompleteAll();
        Assert.True(page.uiController.backBtn.gameObject.activeSelf);
    }

    [Fact]
    public void ATickAlreadyShownIsNotAnimatedAgainButComesBackAfterAReset()
    {
        Runner.Boot();
        UnlockManager.instance.SetMapLevel(3);
        Enter();
        var page = MakeupPageManager.Instance;
        // The tick for STEP_2 is benchOkArray[1], so the array is indexed from step 1.
        RectTransform tick = page.uiController.benchOkArray[1];
        page.STEP_2 = true;
        page.CheckCompleteAll();
        Runner.Wait(0.5f);
        Assert.Equal(Vector3.one, tick.localScale);
        // The tick of an unset step stays at zero scale.
        Assert.Equal(Vector3.zero, page.uiController.benchOkArray[0].localScale);

        page.CheckCompleteAll();
        // A second check starts no new tween on a tick already shown, so DOTween.Kill finds none
        // to kill.
        Assert.Equal(0, DOTween.Kill(tick));

        page.uiController.ResetBench();
        // ResetBench puts the tick back to zero, so the same step animates it again.
        Assert.Equal(Vector3.zero, tick.localScale);
        page.STEP_2 = true;
        page.CheckCompleteAll();
        Runner.Wait(0.5f);
        Assert.Equal(Vector3.one, tick.localScale);
    }
}
