/*
 * Tests Level6's manicure through the Runner. Open boots the level at map level 6, and Pick opens
 * a girl. Use taps a bench tab and then its icon. DesignHand gives a girl a ring, a hand tag and a
 * bracelet, and Finger opens one finger from her hand's touch children. The tests read sprites
 * with Runner.Show, check the pixels on RenderTexturePainter textures, and list the children of
 * sticker containers with Names.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Level6, the manicure: both girls' hands and nails through to map level 7, and the rules of
/// the nail shape, the finger button, painting inside the mask and the stickers' ranges.
/// </summary>
public class Level6Tests
{
    /// <summary>
    /// These four constants are path prefixes: the view, the bench, its second bar's content and
    /// the finger container.
    /// </summary>
    const string V = "HandPageManager/view";
    const string B = "Canvas/ui/benchRoot/bench";
    const string S = B + "/secondBar/secondContent";
    const string F = V + "/Container/fingerContainer";

    static void Open()
    {
        Runner.Boot("Level6");
        UnlockManager.instance.SetMapLevel(6);
        Runner.Wait(2);
    }

    static void Pick(int girl)
    {
        Runner.Tap(V + "/ModelContainer/model" + girl + "/Touch");
        Runner.Wait(1.5f);
    }

    // A tab of the bench's panel, then its icon item.
    static void Use(string panel, string tab, string item)
    {
        // Icons sit under the second bar in "<tab>Icons" and are named "<tab>_<item>"; the 1 s
        // wait lets the bar fill before the icon is tapped.
        Runner.Tap(B + "/" + panel + "/" + tab);
        Runner.Wait(1);
        Runner.Tap(S + "/" + tab + "Icons/" + tab + "_" + item);
        Runner.Wait(0.3f);
    }

    /// <summary>
    /// Each girl's hand container ends in her number.
    /// </summary>
    static string Hand(int girl) => V + "/Container/HandContainer_" + girl;

    static void Finger(int girl, int finger)
    {
        Runner.Tap(Hand(girl) + "/touch/" + finger);
        Runner.Wait(1.5f);
    }

    static void DesignHand(int girl, string item)
    {
        Pick(girl);
        // All three hand tabs take the same item id, which the final checks read back from the
        // ring and bracelet.
        Use("hand", "ring", item);
        Use("hand", "handTag", item);
        Use("hand", "bracelet", item);
    }

    [Fact]
    public void BothGirlsHandsAndNailsOpenMapLevel7()
    {
        Open();
        DesignHand(1, "1");
        Assert.Contains("ring/1.png", Runner.Show(Hand(1) + "/ring"));
        Assert.Contains("scale=(1,1,1)", Runner.Show(B + "/hand/bracelet/ok"));
        Finger(1, 3);
        Use("finger", "shape", "1");
        Use("finger", "color", "-1");
        // Dragging the nail canvas onto itself paints a stroke, so at least one pixel becomes
        // non-transparent.
        Runner.Drag(F + "/3/canvas", F + "/3/canvas", 1);
        var canvas = Runner.Find(F + "/3/canvas").GetComponent<RenderTexturePainter>().canvasTexture;
        Assert.Contains(canvas.GetPixels(), c => c.a > 0);
        Use("finger", "nailTag", "1");
        Runner.Tap("Canvas/ui/handBtn");
        Runner.Wait(1.5f);
        // After the hand button, nail 3 appears on the hand at this position and scale.
        Assert.Contains("/3 active pos=(-1.37,1.5,0) scale=(0.3,0.3,0)", Runner.Show(Hand(1) + "/handNailsContainer/3"));
        // One girl's hand and a single nail are enough for isComplete.
        Assert.True(HandPageManager.Instance.isComplete);
        Runner.Tap("Canvas/ui/backBtn");
        Runner.Wait(1.5f);
        // The ok button stays inactive until the second girl is finished too.
        Assert.Contains("okBtn inactive", Runner.Show("Canvas/ui/okBtn"));

        DesignHand(2, "2");
        // Her fingers answer taps too, though her hand was made under the hidden container.
        Finger(2, 2);
        // Girl 2's finger 2 is active after her tap.
        Assert.Contains(F + "/2 active", Runner.Show(F + "/2"));
        Use("finger", "shape", "2");
        Runner.Tap("Canvas/ui/handBtn");
        Runner.Wait(1.5f);
        Runner.Tap("Canvas/ui/backBtn");
        Runner.Wait(1.5f);
        Assert.True(Runner.Find("Canvas/ui/okBtn").activeSelf);
        // Finishing both girls shows the ok button and opens map level 7.
        Assert.Equal(7, UnlockManager.instance.GetUnlockMapLevel());

        // Her hand as she left it.
        Pick(1);
        // Reopening girl 1 shows her ring and her bracelet, which uses a necklace sprite, as she
        // left them.
        Assert.Contains("ring/1.png", Runner.Show(Hand(1) + "/ring"));
        Assert.Contains("necklace/1.png", Runner.Show(Hand(1) + "/bracelet"));
        Runner.Tap("Canvas/ui/okBtn");
        Runner.Wait(3);
        Assert.Contains("scene MapPage", Runner.Lines);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void AShapeGoesOnAllFiveNailsWithItsMaskColourAndCollider()
    {
        Open();
        Pick(1);
        Finger(1, 3);
        Use("finger", "shape", "3");
        // A sticker dropped on the open nail is kept inside its new outline.
        Use("finger", "nailDeco", "1");
        // The sticker dragged onto the shaped nail's canvas stays in its container.
        Runner.Drag(F + "/3/nailDecorationContainer/nailDeco_1", F + "/3/canvas");
        Runner.Wait(1);
        Assert.Equal(new[] { "nailDeco_1" }, Names(F + "/3/nailDecorationContainer"));
        Runner.Tap("Canvas/ui/handBtn");
        Runner.Wait(1.5f);
        for (int i = 1; i <= 5; i++)
        {
            string nail = Hand(1) + "/handNailsContainer/" + i;
            // Shape 3 puts form 6 on the nail, form 5 on nail_1 and form 6 as the painter's mask
            // on all five nails.
            Assert.Contains("form/6.png", Runner.Show(nail + "/nail"));
            Assert.Contains("form/5.png", Runner.Show(nail + "/nail_1"));
            Assert.Equal("level6/finger/form/6.png", Runner.Find(nail + "/canvas").GetComponent<RenderTexturePainter>().maskTexture.name);
            for (int j = 1; j <= 6; j++)
            {
                // Only collider child 3 of the six is active, the one matching shape 3.
                Assert.Equal(j == 3, Runner.Find(nail).transform.Find("nailCollisions/" + j).gameObject.activeSelf);
            }
        }
        // Applying a shape sets STEP_1 on the game page.
        Assert.True(GamePageManager.gamePageInstance.STEP_1);
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void TheFingerButtonOpensTheFirstFingerNotYetDesigned()
    {
        Open();
        Pick(1);
        // Finger 1 is opened and closed, and then finger 3 is opened, before the button is tried.
        Finger(1, 1);
        Runner.Tap("Canvas/ui/handBtn");
        Runner.Wait(1.5f);
        Finger(1, 3);
        foreach (string expected in new[] { "2", "4" })
        {
            Runner.Tap("Canvas/ui/handBtn");
            Runner.Wait(1.5f);
            Runner.Tap("Canvas/ui/fingerBtn");
            Runner.Wait(1.5f);
            // The finger the button opens is read as the container's second child: first 2, then
            // 4, skipping the fingers already opened.
            Assert.Equal(expected, Runner.Find(F).transform.GetChild(1).name);
        }
    }

    [Fact]
    public void StrokesStayInsideTheNailsMask()
    {
        Open();
        Pick(1);
        Finger(1, 2);
        Use("finger", "shape", "1");
        Use("finger", "color", "1");
        // A stroke painted across the canvas is then checked pixel by pixel.
        Runner.Drag(F + "/2/canvas", F + "/2/canvas", 2);

        var painter = Runner.Find(F + "/2/canvas").GetComponent<RenderTexturePainter>();
        Texture2D canvas = painter.canvasTexture, mask = painter.maskTexture;
        int painted = 0;
        for (int y = 0; y < canvas.height; y++)
        {
            for (int x = 0; x < canvas.width; x++)
            {
                Color c = canvas.GetPixel(x, y);
                // Canvas coordinates are scaled to the mask with integer division; with a 256-wide
                // canvas and a 128-wide mask, x = 101 reads mask column 50.
                bool inMask = mask.GetPixel(x * mask.width / canvas.width, y * mask.height / canvas.height).a > 0;
                // Pixels outside the mask must stay clear, and painted pixels inside it must be
                // exactly colour 1's red.
                if (!inMask) Assert.Equal(0, c.a);
                else if (c.a > 0) { painted++; Assert.Equal((Color)new Color32(237, 30, 36, 255), c); }
            }
        }
        // Over 1000 painted pixels shows the stroke really landed, so the loop above is not
        // passing on an empty canvas.
        Assert.True(painted > 1000);
    }

    [Fact]
    public void StickersDroppedOutsideTheirRangeShrinkAway()
    {
        Open();
        Pick(1);
        Use("hand", "handTag", "1");
        Use("hand", "handTag", "2");
        string stickers = Hand(1) + "/handDecorationContainer/";
        // A hand tag dropped on the hand stays, while one dropped on the finger button shrinks
        // away.
        Runner.Drag(stickers + "handTag_1", Hand(1) + "/hand");
        Runner.Drag(stickers + "handTag_2", "Canvas/ui/fingerBtn");
        Runner.Wait(1);
        Assert.Equal(new[] { "handTag_1" }, Names(stickers));

        Finger(1, 4);
        Use("finger", "nailDeco", "1");
        Use("finger", "nailDeco", "2");
        string nail = F + "/4/nailDecorationContainer/";
        // A nail deco dropped on the nail canvas stays, while one dropped on the finger shrinks
        // away.
        Runner.Drag(nail + "nailDeco_1", F + "/4/canvas");
        Runner.Drag(nail + "nailDeco_2", F + "/finger");
        Runner.Wait(1);
        Assert.Equal(new[] { "nailDeco_1" }, Names(nail));
    }

    static string[] Names(string path)
    {
        // The trailing slash is trimmed because callers pass prefix-style paths; names come back
        // in child order.
        var t = Runner.Find(path.TrimEnd('/')).transform;
        var names = new string[t.childCount];
        for (int i = 0; i < names.Length; i++) names[i] = t.GetChild(i).name;
        return names;
    }
}
