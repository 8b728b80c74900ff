/*
 * Tests Level5's photo booth. The coin goes into the slot, four camera presses each take a photo
 * and set a markup mark, and the design popup then lets the player paint and add stickers.
 * Pressing OK yields a photo of the design and opens map level 6. Start boots with map level 5 and
 * waits for the scene. ShowDesign opens the design popup directly, so the sticker rules can be
 * tested without taking photos.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Level5, the photo booth: the coin, four photos, the design popup and the photo of the design.
/// </summary>
public class Level5Tests
{
    const string Machine = "CameraPageManager/view/machine/";
    const string Design = "PhotoDesignPopUp/container/";
    const string Bar = Design + "viewport/secondContent/";

    static void Start()
    {
        Runner.Boot("Level5", null, 5);
        UnlockManager.instance.SetMapLevel(5);
        Runner.Wait(3.2f);
    }

    /// <summary>
    /// Counts the log lines that match the given line exactly.
    /// </summary>
    static int Count(string line) => Runner.Lines.Count(l => l == line);

    static PhotoDesignPopUp ShowDesign()
    {
        Start();
        // The popup is shown straight away, and tab1 is tapped to reach the bar the sticker tests
        // use.
        var popup = BasePopUp.Show<PhotoDesignPopUp>("PhotoDesignPopUp");
        Runner.Wait(0.5f);
        Runner.Tap(Design + "tab1");
        Runner.Wait(1.2f);
        return popup;
    }

    [Fact]
    public void TheCoinFourPhotosAndTheDesignGiveThePhotoAndOpenMapLevel6()
    {
        Start();
        Runner.Drag(Machine + "coin", Machine + "slot");
        Runner.Wait(1);
        Assert.Contains("sound lv5/Coin", Runner.Lines);
        // The coin in the slot turns on the camera button's light.
        Assert.Contains("light active", Runner.Show(Machine + "cameraBtn/light"));
        for (int i = 0; i < 4; i++)
        {
            Runner.Tap(Machine + "cameraBtn");
            Runner.Wait(6);
            // The second space-separated word of the shown mark gives its active state.
            Assert.Equal("active", Runner.Show("Canvas/markup" + i + "/mark").Split(' ')[1]);
        }
        // One 350 by 600 capture is logged for each of the four photos.
        Assert.Equal(4, Count("width = 350  height = 600"));
        var popup = Object.FindObjectOfType<PhotoDesignPopUp>();
        foreach (var photo in popup.photos)
        {
            // Every photo's shown height, sizeDelta.y times scale.y, comes to 234 within three
            // decimals.
            Assert.Equal(234, photo.rectTransform.sizeDelta.y * photo.transform.localScale.y, 3);
        }

        Runner.Tap(Bar + "colorIcons/color_2");
        // Dragging from one photo to another with colour 2 leaves at least one painted pixel on
        // the draw canvas.
        Runner.Drag(Design + "photo1", Design + "photo2", 1);
        Assert.Contains(popup.drawPaint.canvasTexture.GetPixels(), p => p.a > 0);
        Runner.Tap(Design + "tab1");
        Runner.Wait(1.2f);
        Runner.Tap(Bar + "stickerIcons1/sticker1_1");
        Assert.Equal(1, popup.stickerContainer1.childCount);

        Runner.Tap(Design + "OK");
        Runner.Wait(0.5f);
        Assert.Contains("popup PhotoPopUp", Runner.Lines);
        // OK opens PhotoPopUp, whose photo texture is 600x440.
        Assert.Contains("RawImage texture= 600x440", Runner.Show("PhotoPopUp/container/photo"));
        Assert.Equal(6, UnlockManager.instance.GetUnlockMapLevel());
        // Completing the level also raises the level-complete count to 1.
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
        Assert.Equal(0, Engine.ErrorCount);
    }

    [Fact]
    public void NoPhotoBeforeTheCoinAndACoinDroppedElsewhereComesBack()
    {
        Start();
        Runner.Tap(Machine + "cameraBtn");
        Runner.Wait(6);
        // Without the coin the camera button takes no photo.
        Assert.DoesNotContain("sound UI/camera", Runner.Lines);

        // A coin dropped on the machine outside the slot goes back to its starting position.
        Runner.Drag(Machine + "coin", Machine.TrimEnd('/'));
        Runner.Wait(0.5f);
        Assert.Contains("pos=(4.68,0.97,0)", Runner.Show(Machine + "coin"));
        Runner.Tap(Machine + "cameraBtn");
        Runner.Wait(1);
        Assert.DoesNotContain("sound UI/camera", Runner.Lines);
        Runner.Drag(Machine + "coin", Machine + "slot");
        // The same coin still works once it is dropped on the slot.
        Assert.Contains("sound lv5/Coin", Runner.Lines);
    }

    [Fact]
    public void ATapWhileAPhotoIsTakenIsIgnored()
    {
        Start();
        Runner.Drag(Machine + "coin", Machine + "slot");
        Runner.Wait(1);
        Runner.Tap(Machine + "cameraBtn");
        Runner.Wait(0.5f);
        // A second tap half a second into the first photo is ignored: the camera sounds once, and
        // the second mark stays inactive.
        Runner.Tap(Machine + "cameraBtn");
        Runner.Wait(6);
        Assert.Equal(1, Count("sound UI/camera"));
        Assert.Contains(" inactive", Runner.Show("Canvas/markup1/mark"));
    }

    [Fact]
    public void AContainerHoldsTwentyStickersAndItsZeroClearsIt()
    {
        var popup = ShowDesign();
        // The 21st tap is refused: the container keeps 20 stickers and the error sound plays once.
        for (int i = 0; i < 21; i++)
        {
            Runner.Tap(Bar + "stickerIcons1/sticker1_2");
        }
        Runner.Wait(0.5f);
        Assert.Equal(20, popup.stickerContainer1.childCount);
        Assert.Equal(1, Count("sound UI/Error"));

        // The zero is the bar's locked last icon: straight to the popup.
        popup.AddDecoration1(Runner.Find(Bar + "stickerIcons1/sticker1_0"));
        Runner.Wait(0.1f);
        // Calling AddDecoration1 with the zero icon empties the container.
        Assert.Equal(0, popup.stickerContainer1.childCount);
    }

    [Fact]
    public void AStickerDraggedOutOfTheRangeShrinksAway()
    {
        var popup = ShowDesign();
        Runner.Tap(Bar + "stickerIcons1/sticker1_1");
        Runner.Tap(Bar + "stickerIcons1/sticker1_2");
        // Of two stickers, the one dropped on the viewport shrinks away and the one dropped on
        // photo0 stays.
        Runner.Drag(Design + "stickerContainer1/sticker1_1", Design + "viewport");
        Runner.Drag(Design + "stickerContainer1/sticker1_2", Design + "photo0");
        Runner.Wait(0.6f);
        Assert.Equal(1, popup.stickerContainer1.childCount);
        Assert.Equal("sticker1_2", popup.stickerContainer1.GetChild(0).name);
    }
}
