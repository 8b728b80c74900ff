/*
 * Tests Level7's memory game. Targets reads the outfit on the board, and after a 7 s wait the girl
 * is dressed by tapping a bench slot and then the cloned icon of the remembered id, with OK
 * checking the picks. The main run plays all seven levels, each with the slot group set out in
 * groups, and then returns to the map with level 8 open. Other tests cover a wrong pick repeating
 * level 1, picks not carrying over to the next level, the private id draw, and slots outside the
 * level being ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Level7, the memory game: remember the outfit on the board, dress the girl from the bench, OK.
/// </summary>
public class Level7Tests
{
    const string Board = "MemoryPageManager/view/backBoard/";
    const string Bench = "Canvas/benchRoot/bench/";
    const string Lists = "Canvas/MemoryUI/secondBar/m_SecondContent/";
    const string Ok = "Canvas/MemoryUI/okBtn";
    static readonly string[] s_slots = { "shirt", "pant", "dress", "sock", "shoe", "necklace" };
    /// <summary>
    /// This array is parallel to s_slots by index: "shoe" sits at index 4 in both, which gives
    /// CloneShoeIcons.
    /// </summary>
    static readonly string[] s_lists = { "CloneShirtIcons", "ClonePantIcons", "CloneDressIcons", "CloneSocksIcons", "CloneShoeIcons", "CloneNecklaceIcons" };

    /// <summary>Level7 open, up to the first board.</summary>
    static void Start()
    {
        Runner.Boot("Level7");
        UnlockManager.instance.SetMapLevel(7);
        Runner.Wait(5);
    }

    /// <summary>The outfit the board shows: slot -> id, read from its textures.</summary>
    static Dictionary<string, int> Targets()
    {
        var targets = new Dictionary<string, int>();
        foreach (string slot in s_slots)
        {
            // Only an active slot matches, and the last number before .png is taken as its id, so
            // a slot showing ".../3.png" yields 3 and inactive slots are left out.
            var m = Regex.Match(Runner.Show(Board + "model/" + slot), @" active .*/(\d+)\.png");
            if (m.Success) targets[slot] = int.Parse(m.Groups[1].Value);
        }
        return targets;
    }

    static void Pick(string slot, int id)
    {
        Runner.Tap(Bench + slot);
        Runner.Wait(1);
        // Icons are instantiated copies, named by id followed by "(Clone)".
        Runner.Tap(Lists + s_lists[Array.IndexOf(s_slots, slot)] + "/" + id + "(Clone)");
    }

    static int Count(string line) => Runner.Lines.Count(x => x == line);

    [Fact]
    public void SevenLevelsRememberedOpenMapLevel8()
    {
        Start();
        string[][] groups =
        {
            new[] { "shirt", "pant" }, new[] { "shirt", "pant" }, new[] { "dress", "sock", "shoe" }, new[] { "dress", "sock", "shoe" },
            new[] { "shirt", "pant", "shoe" }, new[] { "shirt", "pant", "shoe" }, new[] { "shirt", "pant", "shoe", "necklace" },
        };
        // The first two lv7 voices are 7 and then 1.
        Assert.Equal(new[] { "sound lv7/7", "sound lv7/1" }, Runner.Lines.Where(x => x.StartsWith("sound lv7/")).Take(2));
        int marks = 0;
        for (int level = 0; level < 7; level++)
        {
            var targets = Targets();
            // The board must show exactly this level's slots, in this order.
            Assert.Equal(groups[level], targets.Keys);
            Runner.Wait(7);
            foreach (var target in targets)
            {
                // The girl wears a decoy; the bench offers the group.
                Assert.DoesNotContain("/" + target.Value + ".png", Runner.Show("MemoryPageManager/view/container/model/" + target.Key));
                Pick(target.Key, target.Value);
            }
            // Only the level's slots are active on the bench.
            Assert.Equal(groups[level].Length, s_slots.Count(s => Runner.Show(Bench + s).Contains(" active ")));
            Runner.Tap(Ok);
            Runner.Wait(9);
            Assert.Equal(level + 1, Count("sound memory/success"));
            marks += groups[level].Length;
            // Correct marks add up per slot across levels; after the first three levels that is 2
            // + 2 + 3 = 7.
            Assert.Equal(marks, Count("sound memory/correct"));
        }
        // The lv7/8 voice plays six times, one fewer than the seven levels.
        Assert.Equal(6, Count("sound lv7/8"));
        Assert.Equal(0, Count("sound memory/failure"));
        Assert.Contains("complete all", Runner.Lines);
        Assert.Equal(8, UnlockManager.instance.GetUnlockMapLevel());
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());

        Runner.Tap(Ok);
        Runner.Wait(3);
        // The last scene line logged is MapPage.
        Assert.Equal("scene MapPage", Runner.Lines.Last(x => x.StartsWith("scene ")));
        for (int i = 1; i < 8; i++)
        {
            // All seven earlier level buttons on the map have their collider on.
            Assert.Contains("BoxCollider2D on", Runner.Show("map/bg/btnContainer/Level" + i));
        }
        string bg = Runner.Show("map/bg");
        Runner.Wait(1);
        // The map background's shown state changes within a second.
        Assert.NotEqual(bg, Runner.Show("map/bg"));
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void AWrongPickMarksThatSlotAndRepeatsTheLevel()
    {
        Start();
        var targets = Targets();
        Runner.Wait(7);
        Runner.Tap(Bench + "shirt");
        Runner.Wait(1);
        var list = Runner.Find(Lists + "CloneShirtIcons").transform;
        // The wrong shirt is the first listed icon that is not the target.
        string wrong = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).name).First(x => x != targets["shirt"] + "(Clone)");
        Runner.Tap(Lists + "CloneShirtIcons/" + wrong);
        Pick("pant", targets["pant"]);
        Runner.Tap(Ok);
        Runner.Wait(4);
        Assert.Contains("sprite=wrong", Runner.Show(Board + "shirtBtn/result"));
        Assert.Contains("sprite=right", Runner.Show(Board + "pantBtn/result"));
        Runner.Wait(6);
        // The order is lv7/5, a failure for the shirt, a correct mark for the pant, then lv7/6,
        // with no lv7/8, so the level does not advance.
        Assert.Equal(new[] { "sound lv7/5", "sound memory/failure", "sound memory/correct", "sound lv7/6" },
            Runner.Lines.Where(x => x.StartsWith("sound lv7/5") || x.StartsWith("sound memory/") || x.StartsWith("sound lv7/6") || x.StartsWith("sound lv7/8")));
        // Level 1 again: shirt and trousers, two of each offered.
        Assert.Equal(new[] { "shirt", "pant" }, Targets().Keys);
        Runner.Wait(7);
        Runner.Tap(Bench + "shirt");
        Runner.Wait(1);
        // Level 1 offers two shirt icons again.
        Assert.Equal(2, Runner.Find(Lists + "CloneShirtIcons").transform.childCount);
    }

    [Fact]
    public void PicksOfTheLastLevelDoNotCountInTheNext()
    {
        Runner.Boot("Level7", null, 5);
        UnlockManager.instance.SetMapLevel(7);
        Runner.Wait(5);
        var targets = Targets();
        Runner.Wait(7);
        foreach (var target in targets) Pick(target.Key, target.Value);
        Runner.Tap(Ok);
        Runner.Wait(9);
        // Level 2 asks for the same outfit; the girl wears decoys and OK is tapped with no pick.
        Assert.Equal(targets, Targets());
        Runner.Wait(7);
        Runner.Tap(Ok);
        Runner.Wait(4);
        Assert.Equal(1, Count("sound memory/success"));
        // OK with no picks fails both slots of level 2, giving 2 failures and no second success,
        // so nothing carried over from level 1.
        Assert.Equal(2, Count("sound memory/failure"));
        Assert.Contains("sprite=wrong", Runner.Show(Board + "shirtBtn/result"));
    }

    [Fact]
    public void TheOfferedIdsAlwaysHoldTheTarget()
    {
        Runner.Boot();
        var view = new GameObject("view").AddComponent<MemoryViewController>();
        // The private RandomTargertId is reached through reflection and called with a list, the
        // range 1 to 12 and a count.
        var draw = typeof(MemoryViewController).GetMethod("RandomTargertId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        for (int seed = 0; seed < 200; seed++)
        {
            UnityEngine.Random.InitState(seed);
            var ids = new List<int>();
            // Counts run from 2 to 12 as the seed varies; seed 14, for example, gives 2 + 3 = 5.
            int count = 2 + seed % 11;
            int target = (int)draw.Invoke(view, new object[] { ids, 1, 12, count });
            Assert.Contains(target, ids);
            Assert.Equal(Math.Min(count, 12), ids.Count);
            // The drawn ids must be distinct, sorted ascending, within 1 to 12, count in number
            // and include the returned target.
            Assert.Equal(ids.Distinct().OrderBy(x => x), ids);
            Assert.All(ids, id => Assert.InRange(id, 1, 12));
        }
    }

    [Fact]
    public void UnusedSlotsNeverDecideTheResult()
    {
        Start();
        var targets = Targets();
        Runner.Wait(7);
        // Picks in the slots level 1 does not use.
        var model = Runner.Find("MemoryPageManager/view/container/model").GetComponent<NormalModel>();
        // These set indices for the slots level 1 does not use, to see whether they change the
        // result.
        model.m_dressIdx = 3;
        model.m_sockIdx = 4;
        model.m_shoeIdx = 5;
        model.m_neclaceIdx = 2;
        Pick("shirt", targets["shirt"]);
        Pick("pant", targets["pant"]);
        Runner.Tap(Ok);
        Runner.Wait(9);
        Assert.Equal(1, Count("sound memory/success"));
        Assert.Equal(2, Count("sound memory/correct"));
        Assert.Equal(0, Count("sound memory/failure"));
        // The unused dress slot's result button stays inactive, and the level still passes with
        // two correct marks and no failure.
        Assert.Contains("inactive", Runner.Show(Board + "dressBtn"));
    }
}
