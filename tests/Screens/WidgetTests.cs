using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class WidgetTests
{
    [Fact]
    public void StyleColoursLandOnEachPartAsTheSceneStarts()
    {
        var app = AppScene.Build(Rig.NewFolder());

        // Style colours are checked after the first frame, when each part has taken its colour
        // from ColorStyleUtil.
        PlayerLoop.RunFrame();

        var styles = ColorStyleUtil.instance;
        Assert.Equal(styles.GetColorFromStyle(ColorStyleNames.Accent), app.styledButtonImage.color);
        Assert.Equal(styles.GetColorFromStyle(ColorStyleNames.Background), app.styledImage.color);
        Assert.Equal(styles.GetColorFromStyle(ColorStyleNames.Primary), app.styledSliderImage.color);
        Assert.Equal(styles.GetColorFromStyle(ColorStyleNames.Text), app.styledText.color);
        Assert.Equal(styles.GetColorFromStyle(ColorStyleNames.Secondary), app.styledTextMesh.color);
        Assert.Equal(styles.GetColorFromStyle(ColorStyleNames.Background), app.borderedBackground.color);
        Assert.Equal(styles.GetColorFromStyle(ColorStyleNames.Primary), app.panelTitle.color);
    }

    [Fact]
    public void AStyleThatFoundNoThemeOnEnableIsAppliedInStart()
    {
        Rig.NewFolder();
        // The image is styled before any ColorStyleUtil exists, so it stays white until the theme
        // is created and a frame runs Start.
        var image = SceneParts.Make<UnityEngine.UI.Image>(null, "Styled image");
        image.gameObject.AddComponent<UIColorObjectSetGenericImageSingle>();
        Assert.Equal(Color.white, image.color);
        new GameObject("Theme").AddComponent<ColorStyleUtil>().colors = new[] { Color.red };

        PlayerLoop.RunFrame();

        Assert.Equal(Color.red, image.color);
    }

    [Fact]
    public void ApplyColorFailsWithoutATarget()
    {
        AppScene.Build(Rig.NewFolder());

        // A ColorImage or ColorButton made with new has nothing to colour, and ApplyColor reports
        // that by returning false.
        Assert.False(new ColorImage().ApplyColor());
        Assert.False(new ColorButton().ApplyColor());
    }

    [Fact]
    public void SteppedSliderDrawsPipsAtSectionCentresAndSnapsToThem()
    {
        var app = AppScene.Build(Rig.NewFolder());
        var stepped = app.steppedSlider;
        PlayerLoop.RunFrame();

        // Five pips sit 60 apart from 280 to 520, one at each section centre.
        Assert.Equal(new[] { 280f, 340f, 400f, 460f, 520f }, stepped.pips.ConvertAll(p => p.transform.position.x));
        Assert.All(stepped.pips, p => Assert.Same(stepped.pipHolder.transform, p.transform.parent));
        Assert.All(stepped.pips, p => Assert.True(p.activeInHierarchy));
        Assert.Equal(9f, stepped.slider.value);
        // A value of 3.3 snaps to the step 3 on the next frame.
        stepped.slider.value = 3.3f;
        PlayerLoop.RunFrame();
        Assert.Equal(3f, stepped.slider.value);
        var keys = stepped.fillUiGradient.EffectGradient.colorKeys;
        Assert.Equal(ColorStyleUtil.instance.GetColorFromStyle(ColorStyleNames.Primary), keys[0].color);
        Assert.Equal(ColorStyleUtil.instance.GetColorFromStyle(ColorStyleNames.Accent), keys[1].color);
    }

    [Fact]
    public void CalibrationBarCapsOnlyTheInteractableSlidersAboveTheirCaps()
    {
        var app = AppScene.Build(Rig.NewFolder());
        var bar = app.calibrationBar;
        bar.SliderInteractableMin.value = 30;
        bar.SliderMain.value = 100;

        PlayerLoop.RunFrame();

        // The main slider is not capped even at 100. The interactable maximum comes out at 95, and
        // the minimum of 30 is under its cap of 40, so it stays.
        Assert.Equal(95, bar.SliderInteractableMax.value);
        Assert.Equal(30, bar.SliderInteractableMin.value);
        Assert.Equal(100, bar.SliderMain.value);
        bar.SliderInteractableMin.value = 41;
        PlayerLoop.RunFrame();
        Assert.Equal(40, bar.SliderInteractableMin.value);
    }

    [Fact]
    public void TooltipShowsAfterThePointerRestsAndHidesOnMovementAndExit()
    {
        var app = AppScene.Build(Rig.NewFolder());
        PlayerLoop.RunFrame();
        var tooltip = ToolTipHolder.GetToolTipInstance();
        Input.mousePosition = new Vector3(300, 200, 0);
        app.tooltipInstantiator.OnPointerEnter(new PointerEventData());

        // Thirty frames are not enough; after seventy in all, the tooltip shows.
        PlayerLoop.RunFrames(30);
        Assert.False(tooltip.activeSelf);
        PlayerLoop.RunFrames(40);
        Assert.True(tooltip.activeSelf);
        Assert.Equal("Plug the clutch in to calibrate it", ToolTipHolder.GetToolTipHandler().toolTipText.text);
        // The tooltip sits 4 units above the cursor, with its pivot at the bottom centre.
        Assert.Equal(new Vector3(300, 204, 0), tooltip.transform.position);
        Assert.Equal(new Vector3(0.5f, 0f, 0f), ((RectTransform)tooltip.transform).pivot);

        // Moving the cursor even one unit hides the tooltip, and it shows again only after another
        // wait.
        Input.mousePosition = new Vector3(301, 200, 0);
        PlayerLoop.RunFrame();
        Assert.False(tooltip.activeSelf);
        PlayerLoop.RunFrames(70);
        Assert.True(tooltip.activeSelf);
        app.tooltipInstantiator.OnPointerExit(new PointerEventData());
        // Leaving hides it at once, without a frame.
        Assert.False(tooltip.activeSelf);
    }

    [Fact]
    public void TooltipBelowTheCursorFlipsTheOffsetPastTheCursor()
    {
        var app = AppScene.Build(Rig.NewFolder());
        app.tooltipInstantiator.SetToolTipBelowCursor = true;
        Input.mousePosition = new Vector3(300, 200, 0);
        app.tooltipInstantiator.OnPointerEnter(new PointerEventData());

        PlayerLoop.RunFrames(70);

        var tooltip = ToolTipHolder.GetToolTipInstance();
        // Below the cursor the tooltip sits at 176 instead of 204 and hangs from its top centre.
        Assert.Equal(new Vector3(300, 176, 0), tooltip.transform.position);
        Assert.Equal(new Vector3(0.5f, 1f, 0f), ((RectTransform)tooltip.transform).pivot);
    }

    [Fact]
    public void ToggleButtonShowsTheGraphicsOfItsStateAndItsLabels()
    {
        var app = AppScene.Build(Rig.NewFolder());
        app.ledPanel.SetActive(true);
        var toggle = app.ledToggleButton;
        PlayerLoop.RunFrame();
        Assert.True(toggle.toggleGraphicsOn.activeSelf);
        Assert.False(toggle.toggleGraphicsOff.activeSelf);
        Assert.Equal("LED on", toggle.textOn.text);
        Assert.Equal("LED off", toggle.textOff.text);

        // Switching the toggle swaps the graphics at once, with no frame run.
        app.ledToggle.isOn = false;

        Assert.False(toggle.toggleGraphicsOn.activeSelf);
        Assert.True(toggle.toggleGraphicsOff.activeSelf);
        Assert.False(app.ledToggle.isOn);
    }

    [Fact]
    public void OpeningTheModalWindowActivatesItAndPlaysItsAnimation()
    {
        var app = AppScene.Build(Rig.NewFolder());
        PlayerLoop.RunFrame();
        // The window is turned off first, so opening it has to reactivate it.
        app.modalWindow.SetActive(false);

        var printed = Rig.Console(() => app.modalAnimation.openModalWindow());

        Assert.True(app.modalWindow.activeSelf);
        Assert.Contains("plays Base Layer.UIModalWindow (layer 0, from 0)", printed);
    }
}
