using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Level4, dress-up: both girls dressed in six steps open map level 5 and keep their outfits; the
/// rules of ModelController's outfit swaps.
/// </summary>
public class Level4Tests
{
    const string Girl = "DressPageManager/view/Container/model";
    const string Bench = "Canvas/ui/right/bench/";

    static void Start()
    {
        Runner.Boot("Level4");
        UnlockManager.instance.SetMapLevel(4);
        Runner.Wait(2);
    }

    static void Pick(int girl)
    {
        Runner.Tap(Girl + girl + "/Touch");
        Runner.Wait(1.5f);
    }

    /// <summary>Tab k (1..6) shows its bar; then the item's icon (the bar's last one is locked).</summary>
    static void Put(int k, string item)
    {
        Runner.Tap(Bench + "tab" + k);
        Runner.Wait(1);
        Runner.Tap(Bench + "secondBar/content/bar" + k + "/" + item);
        Runner.Wait(0.3f);
    }

    static string Slots(int girl) => Runner.Show(Girl + girl + "/armature");

    [Fact]
    public void BothGirlsDressedOpenMapLevel5AndKeepTheirOutfits()
    {
        Start();
        Assert.Contains("sound lv4/0", Runner.Lines);
        string[] outfit = { "dress_3", "jacket_1", "pant_1", "shoes_1", "socks_1", "necklace_1" };
        foreach (int girl in new[] { 2, 1 })
        {
            Pick(girl);
            for (int k = 1; k <= 6; k++) Put(k, outfit[k - 1]);
            Runner.Tap("Canvas/ui/backBtn");
            Runner.Wait(1.5f);
        }
        Assert.Contains("sound lv1/16", Runner.Lines);
        Assert.Equal(5, UnlockManager.instance.GetUnlockMapLevel());
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());

        Runner.Tap("Canvas/ui/okBtn");
        Runner.Wait(3);
        Assert.Equal("MapPage", Engine.ActiveScene);
        foreach (var record in new[] { ModelController.m_recordId1, ModelController.m_recordId2 })
        {
            Assert.Equal("dress=0 jacket=1 pant=1 shoe=1 socks=1 necklace=1",
                string.Join(" ", new[] { "dress", "jacket", "pant", "shoe", "socks", "necklace" }.Select(x => x + "=" + record[x])));
        }

        // Worn again on the next page that shows them (Level5 and Level6 call the same ShowDressup).
        Loading.Create("Level4");
        Runner.Wait(2);
        Assert.Contains("shirt_r_2=dressup/shirt/shirt_r_2/1_r_2.png bottoms=dressup/bottoms/1.png shoes_l=dressup/shoe/shoes_l/1.png", Slots(1));
        Assert.Contains("dress=transparent", Slots(2));
        Assert.Contains("necklace=dressup/necklace/1.png", Slots(2));
    }

    [Fact]
    public void EachStepDressesItsSlotsAtItsAnchorTicksItsMarkAndAllSixBringBack()
    {
        Start();
        Pick(1);
        string[] items = { "dress_1", "jacket_1", "pant_1", "shoes_1", "socks_1", "necklace_1" };
        string[] slots = { "dress_r_2=dressup/dress/dress_r_2/1.png", "shirt_l_2=dressup/shirt/shirt_l_2/1_l_2.png",
            "bottoms=dressup/bottoms/1.png", "shoes_r=dressup/shoe/shoes_r/1.png", "sock_l=dressup/sock/sock_l/1.png",
            "necklace=dressup/necklace/1.png" };
        string[] anchors = { "dressPos", "jacketPos", "pantPos", "shoePos", "socksPos", "necklacePos" };
        for (int k = 1; k <= 6; k++)
        {
            Assert.False(GameObject.Find("Canvas/ui/backBtn"));
            Put(k, items[k - 1]);
            Assert.Contains(slots[k - 1], Slots(1));
            var particle = GameObject.Find(Girl + "1/select_particle").transform;
            Assert.True((GameObject.Find(Girl + "1/" + anchors[k - 1]).transform.position - particle.position).magnitude < 0.001f);
            Assert.True(particle.GetComponent<Particle2DSystem>().isPlaying);
            Assert.Equal(Vector3.one, GameObject.Find(Bench + "tab" + k + "/ok").transform.localScale);
            if (k < 6) Assert.Equal(Vector3.zero, GameObject.Find(Bench + "tab" + (k + 1) + "/ok").transform.localScale);
        }
        Assert.True(GameObject.Find("Canvas/ui/backBtn"));
    }

    [Fact]
    public void ADressTakesOffTheSeparatesAndASeparateTakesOffTheDressAddingItsPartner()
    {
        Start();
        Pick(1);
        var record = ModelController.m_recordId1;
        var view = DressPageManager.Instance.viewController;
        // Init put the default dress 1 on and left jacket and pants at 0: a jacket adds pants 1.
        // Jacket 2, the bar's locked icon, goes straight to the view.
        view.ChangeJacket(new GameObject("jacket_2"));
        Assert.Equal((0, 2, 1), (record["dress"], record["jacket"], record["pant"]));
        Assert.Contains("dress=transparent", Slots(1));
        Assert.Contains("bottoms=dressup/bottoms/1.png", Slots(1));
        // Pants over a worn jacket keep it.
        Put(3, "pant_1");
        Assert.Equal((0, 2, 1), (record["dress"], record["jacket"], record["pant"]));

        Put(1, "dress_1");
        Assert.Equal((1, 0, 0), (record["dress"], record["jacket"], record["pant"]));
        Assert.Contains("shirt=transparent", Slots(1));
        Assert.Contains("bottoms=transparent", Slots(1));
        // Pants after the dress add jacket 1.
        Put(3, "pant_1");
        Assert.Equal((0, 1, 1), (record["dress"], record["jacket"], record["pant"]));
        Assert.Contains("shirt=dressup/shirt/shirt/1.png", Slots(1));
    }

    [Fact]
    public void AMissingPartFileLeavesItTransparentAndDress7ShowsOnlyItsOwnSlot()
    {
        Start();
        Pick(2);
        var dress7 = Girl + "2/armature/slots/dress7";
        // Dress 3 has no left lower sleeve: the sleeve of the default dress 1 must not stay.
        Put(1, "dress_3");
        Assert.Contains("dress=dressup/dress/dress/3.png dress_l_1=dressup/dress/dress_l_1/3.png dress_l_2=transparent", Slots(2));
        Assert.Contains(" inactive", Runner.Show(dress7));

        // Dress 7, the bar's locked icon, goes straight to the view.
        DressPageManager.Instance.viewController.ChangeDress(new GameObject("dress_7"));
        Assert.Contains(" active", Runner.Show(dress7));
        Assert.Contains("dress=transparent dress_l_1=transparent dress_l_2=transparent dress_r_1=transparent dress_r_2=transparent", Slots(2));

        Put(1, "dress_1");
        Assert.Contains(" inactive", Runner.Show(dress7));
        Assert.Contains("dress_l_2=dressup/dress/dress_l_2/1.png", Slots(2));
    }
}
