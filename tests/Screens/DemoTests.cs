using UnityEngine;
using Xunit;

public class DemoTests
{
    [Fact]
    public void ColourPickerDemoShowsThePickedColourAndItsChannels()
    {
        Rig.NewFolder();
        var demo = DemoScene.Build();
        // The picked colour reaches the image and text only once a frame runs, so the frame comes
        // before the asserts.
        demo.picker.pickedColor = new Color(1f, 0.5f, 0f);

        PlayerLoop.RunFrame();

        Assert.Equal(new Color(1f, 0.5f, 0f), demo.pickedImage.color);
        // Channels are shown on a 0 to 255 scale without rounding: green 0.5 times 255 gives
        // 127.5.
        Assert.Equal("R 255\nG 127.5\nB 0", demo.pickedText.text);
    }

    [Fact]
    public void SceneSwitcherLoadsItsSceneWhenEnterIsReleased()
    {
        Rig.NewFolder();
        DemoScene.Build();

        // A frame with no key released is captured first, to show that the load comes from the
        // released key and not from running a frame.
        var idle = Rig.Console(() => PlayerLoop.RunFrame());
        Input.ReleaseKey(KeyCode.KeypadEnter);
        var entered = Rig.Console(() => PlayerLoop.RunFrame());

        Assert.DoesNotContain("Loading scene", idle);
        Assert.Contains("Loading scene Demo 2", entered);
    }

    [Fact]
    public void CharacterSelectorAndMenuAudio()
    {
        Rig.NewFolder();
        var demo = DemoScene.Build();

        demo.characterSelector.Select("Knight");
        var played = Rig.Console(() => demo.audioPlayer.PlayClip(new AudioClip("Click")));
        var stopped = Rig.Console(() => demo.audioPlayer.StopClip());

        Assert.Equal("Knight selected", demo.characterText.text);
        // PlayClip stops the current audio before it plays, so both lines appear in that order.
        Assert.Contains("Audio on Menu audio stops" + System.Environment.NewLine + "Audio on Menu audio plays Click", played);
        Assert.Contains("Audio on Menu audio stops", stopped);
    }

    [Fact]
    public void SwipeMenuMovesWithinItsItemsAndShowsTheCentredTitle()
    {
        Rig.NewFolder();
        var demo = DemoScene.Build();
        PlayerLoop.RunFrame();
        // At start only the first of the three titles is enabled.
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(demo.menuTexts, t => t.enabled));

        // Moving left from the first item keeps the menu on it.
        demo.menuButtons.MoveLeft();
        PlayerLoop.RunFrame();
        Assert.True(demo.menuTexts[0].enabled);
        // Three moves right from the first of three items would pass the last, so the menu stops
        // on the last one.
        demo.menuButtons.MoveRight();
        demo.menuButtons.MoveRight();
        demo.menuButtons.MoveRight();
        PlayerLoop.RunFrame();

        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(demo.menuTexts, t => t.enabled));
    }

    [Fact]
    public void MenuClicksLightStarsUpToTheThirdAndTakeTheItemColour()
    {
        Rig.NewFolder();
        var demo = DemoScene.Build();
        // Clearing the first sprite makes the check below show that the updater set it again.
        demo.stars[0].sprite = null;

        // Calling four times still leaves every star with the Star sprite.
        for (int i = 0; i < 4; i++)
        {
            demo.starUpdater.UpdateStar();
        }

        demo.colourUpdater.UpdateColour(demo.menuItems[2]);

        Assert.Equal("Load: Level 1", demo.loadText.text);
        Assert.All(demo.stars, star => Assert.Equal("Star", star.sprite.name));
        Assert.Equal(new Color(1f, 0f, 0f), demo.colourText.color);
    }

    [Fact]
    public void MouseAxisReadsXAndYAndNothingElse()
    {
        Input.SetAxis("Mouse X", 0.25f);
        Input.SetAxis("Mouse Y", -1f);

        Assert.Equal(0.25f, Helper.GetMouseAxis(MouseAxis.x));
        Assert.Equal(-1f, Helper.GetMouseAxis(MouseAxis.y));
        // Axes other than X and Y read as zero.
        Assert.Equal(0f, Helper.GetMouseAxis(MouseAxis.scrollWheel));
    }
}
