/*
 * Plays Level2 through the test Runner by booting scenes, tapping and dragging scene paths, and
 * waiting out transitions. Girls are washed by dragging the bottle, shower and drier onto the hair
 * water, then given a style and a colour from the second bar. The tests check the log lines Runner
 * collects, the ModelController record dictionaries and the unlocked map level. The other tests
 * call view methods directly to pin down single rules: the drier fade, the colour reset on a new
 * style and when the back button shows.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The hair salon: wash, rinse, dry, then a style and a colour for each girl.
/// </summary>
public class Level2Tests
{
    const string View = "HairPageManager/view/";
    const string Bar = "Canvas/ui/bottom/firstBar/";
    const string Second = "Canvas/ui/right/secondBar/";

    /// <summary>
    /// Both boots share one temporary prefs file, so the map level set on MapPage is the one Level2
    /// reads. The file is then detached from PlayerPrefs and deleted before the 1.5 s settle, and
    /// the hair view controller is returned.
    /// </summary>
    static HairViewController Boot()
    {
        string prefs = Path.GetTempFileName();
        Runner.Boot("MapPage", prefs);
        UnlockManager.instance.SetMapLevel(2);
        Runner.Boot("Level2", prefs);
        PlayerPrefs.FilePath = null;
        File.Delete(prefs);
        Runner.Wait(1.5f);
        return HairPageManager.Instance.viewController;
    }

    static void Pick(int girl)
    {
        // Each girl's tap target is the Touch child of her model; the 1.5 s wait covers the move
        // into the close-up.
        Runner.Tap(View + "model" + girl + "/Touch");
        Runner.Wait(1.5f);
    }

    // The open style and colour, 1: the last icon of each bar is locked.
    static void PlayGirl(int girl)
    {
        // All three washing tools are dropped on this same water object.
        string water = View + "model" + girl + "/water";
        Pick(girl);
        Runner.Drag(Bar + "page1/bottleTool1", water, 3);
        Runner.Wait(1.5f);
        // The bottle alone is enough to make the model's dirty child inactive.
        Assert.False(Runner.Find(View + "model" + girl).transform.Find("dirty").gameObject.activeSelf);
        Runner.Drag(Bar + "page2/shower", water, 3);
        Runner.Wait(1.5f);
        Runner.Drag(Bar + "page3/drierTool", water, 4);
        Runner.Wait(1.5f);
        // After the drier the water's shown colour reads alpha 0.
        Assert.Contains(" a=0 ", Runner.Show(water));
        Runner.Tap(Second + "styleTab");
        Runner.Tap(Second + "content/styles/hairstyle_1");
        Runner.Tap(Second + "colorTab");
        Runner.Tap(Second + "content/colors/haircolor_1");
        Runner.Wait(0.5f);
        // Style 1 in colour 1 puts the 1_1 sprite on the front layer q of hair_1.
        Assert.Contains("sprite=hairpage/hair/1_1/1.png", Runner.Show(View + "model" + girl + "/HairStyleContainer/hair_1/q"));
        // The colour tab's tick turns active once a colour is chosen.
        Assert.Contains(" active", Runner.Show(Second + "colorTab/ok"));
        Runner.Tap("Canvas/ui/backBtn");
        Runner.Wait(1.5f);
    }

    [Fact]
    public void BothGirlsWashedDriedAndStyledOpenMapLevel3()
    {
        // A bare boot into Level2 with no map level set shows the IAP popup and never plays the
        // lv2/0 voice.
        Runner.Boot("Level2");
        Runner.Wait(1.5f);
        Assert.Contains("popup IapPopUp", Runner.Lines);
        Assert.DoesNotContain("sound lv2/0", Runner.Lines);

        Boot();
        PlayGirl(1);
        // The level's ok button stays absent while only one girl is done.
        Assert.False(GameObject.Find("Canvas/ui/okBtn"));
        PlayGirl(2);
        // Each girl adds foam and then cleans it once, in that order.
        Assert.Equal(new[] { "AddFoamOver", "FoamCleanOver", "AddFoamOver", "FoamCleanOver" },
            Runner.Lines.Where(l => l.EndsWith("Over")));
        // The lv2/3 sound, which the drier test ties to drying, plays once per girl.
        Assert.Equal(2, Runner.Lines.Count(l => l == "sound lv2/3"));
        Assert.Equal(1, ModelController.m_recordId1["hairstyle"]);
        Assert.Equal(1, ModelController.m_recordId2["hairstyle"]);
        // Finishing both girls opens map level 3.
        Assert.Equal(3, UnlockManager.instance.GetUnlockMapLevel());

        Runner.Tap("Canvas/ui/okBtn");
        Runner.Wait(3);
        Assert.Equal("MapPage", Engine.ActiveScene);
    }

    [Fact]
    public void DrierFadesTheWaterAHundredthATickAndDriesOnce()
    {
        // The drier is hovered directly here, with its first collider set as current.
        var view = Boot();
        Pick(1);
        var tool = view.drierTool;
        tool.currentCollider = tool.colliders[0];
        // Forty ticks from alpha 1 leave 0.6, so each tick takes 0.01 off.
        for (int i = 0; i < 40; i++) view.OnHoverHairWaterDrier(tool);
        Assert.Equal(0.6f, view.hairWater.color.a, 3);

        // Eighty more ticks would go 0.4 below zero, yet alpha stops at 0, the collider is
        // disabled and each success sound plays only once.
        for (int i = 0; i < 80; i++) view.OnHoverHairWaterDrier(tool);
        Assert.Equal(0f, view.hairWater.color.a);
        Assert.False(tool.colliders[0].enabled);
        Assert.Equal("HairPage/3moren_hair.png", view.hair.sprite.name);
        Assert.Single(Runner.Lines, "sound lv2/3");
        Assert.Single(Runner.Lines, "sound Effect/little_success");

        // Home again, the bench changes to the second bar once.
        tool.drager.BackPosition();
        Runner.Wait(1);
        // Once the drier returns home, the second bar shows and the tween callback is cleared, so
        // the switch cannot run twice.
        Assert.True(GameObject.Find("Canvas/ui/right/secondBar"));
        Assert.Null(tool.drager.OnTweenOverAction);
    }

    [Fact]
    public void ANewStyleResetsTheColourToOne()
    {
        var view = Boot();
        Pick(2);
        // Girl 2 is first given style 2 and colour 2.
        view.OnSelectHairStyle(new GameObject("hairstyle_2"));
        view.OnSelectHairColor(new GameObject("haircolor_2"));
        Assert.Equal(2, ModelController.m_recordId2["haircolor"]);

        // Picking another style puts the recorded colour back to 1, shows the 1_1 and 1_2 layers
        // of hair_1 and hides hair_2.
        view.OnSelectHairStyle(new GameObject("hairstyle_1"));
        Runner.Wait(0.1f);
        Assert.Equal(1, ModelController.m_recordId2["hairstyle"]);
        Assert.Equal(1, ModelController.m_recordId2["haircolor"]);
        Assert.Contains("sprite=hairpage/hair/1_1/1.png", Runner.Show(View + "model2/HairStyleContainer/hair_1/q"));
        Assert.Contains("sprite=hairpage/hair/1_2/1.png", Runner.Show(View + "model2/HairStyleContainer/hair_1/h"));
        Assert.Contains(" inactive", Runner.Show(View + "model2/HairStyleContainer/hair_2"));
        // Girl 1's record gains no hairstyle key from girl 2's choices.
        Assert.False(ModelController.m_recordId1.ContainsKey("hairstyle"));
    }

    [Fact]
    public void EachGirlGetsTheCompletionMenuOnlyAfterHerOwnStyleAndColour()
    {
        var view = Boot();
        Pick(1);
        view.OnSelectHairStyle(new GameObject("hairstyle_2"));
        // A style without a colour does not bring up the back button.
        Assert.False(GameObject.Find("Canvas/ui/backBtn"));
        view.OnSelectHairColor(new GameObject("haircolor_1"));
        Assert.True(GameObject.Find("Canvas/ui/backBtn"));
        view.BackToSelectGirl();
        Runner.Wait(1.5f);
        // BackToSelectGirl hides the back button again.
        Assert.False(GameObject.Find("Canvas/ui/backBtn"));

        Pick(2);
        Runner.Wait(0.5f);
        // Girl 2's style tick opens scaled to zero, so girl 1's ticks do not carry over.
        Assert.Contains("scale=(0,0,0)", Runner.Show(Second + "styleTab/ok"));
        view.OnSelectHairStyle(new GameObject("hairstyle_1"));
        Assert.False(GameObject.Find("Canvas/ui/backBtn"));
        view.OnSelectHairColor(new GameObject("haircolor_2"));
        Assert.True(GameObject.Find("Canvas/ui/backBtn"));
        // The level's ok button stays hidden, even though girl 2 has her own back button.
        Assert.False(GameObject.Find("Canvas/ui/okBtn"));
    }
}
