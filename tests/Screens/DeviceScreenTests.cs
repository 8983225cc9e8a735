using System.Collections.Generic;
using System.Linq;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.Services.USBHandler;
using QuavaVex.SimSportsDevices;
using Race_Hub_Scripts.SimSportsDevices.DataObjects;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DeviceScreenTests
{
    /// <summary>
    /// Each row gives one pedal model's USB id and what its screen should show. The Forte shows its
    /// 3D model with no product image, keeps the showroom button and opens no calibration screen.
    /// The other two show a product picture and open the calibration screen once, and the Tellaza
    /// row has no logo.
    /// </summary>
    [Theory]
    [InlineData(Rig.ForteId, false, null, "Forte background", "Calvelin logo", true)]
    [InlineData(Rig.InvictaId, true, "Invicta with clutch", "Invicta background", "Calvelin logo", false)]
    [InlineData(Rig.TellazaId, false, "Tellaza Invicta", "Tellaza Invicta background", null, false)]
    public void PluggingAPedalInSelectsItAndShowsItsGraphics(string usbId, bool clutch, string product, string background, string logo, bool showroom)
    {
        var folder = Rig.NewFolder();
        var app = AppScene.Build(folder);
        using var standIn = new StandIn.StandInDevice(folder, usbId) { clutchConnected = clutch };

        Rig.WaitFor(() => app.deviceHolder.selectedPedalInvicta != null);
        // Two more frames pass after the selection before the graphics are read.
        PlayerLoop.RunFrames(2);

        Assert.Equal(standIn.LinkPath, app.deviceHolder.selectedPedalInvicta.GetDeviceUSBPath());
        Assert.Equal(product == null, app.forteModel.activeSelf);
        Assert.Equal(product != null, app.productImage.gameObject.activeSelf);
        Assert.Equal(product, app.productImage.sprite?.name);
        Assert.Equal(background, app.productBackground.sprite.name);
        Assert.Equal(logo != null, app.productLogo.gameObject.activeSelf);
        Assert.Equal(logo, app.productLogo.sprite?.name);
        Assert.Equal(showroom, app.showroomButton.activeSelf);
        Assert.Equal(showroom ? 0 : 1, app.calibrationScreenOpened);
        // The product view renders exactly one frame and then switches its camera off.
        Assert.Equal(1, app.renderCamera.renderedFrames);
        Assert.False(app.renderCamera.enabled);
    }

    [Fact]
    public void AWheelbaseModelLeavesThePedalShowroomAlone()
    {
        var folder = Rig.NewFolder();
        var app = AppScene.Build(folder);
        var wheelbaseModel = new GameObject("Wheelbase 3D model");
        PanelProductGraphicsHandler.instance.wheelbaseProductGraphicsDataHandlers.Add(new ProductGraphicsDataHandler { deviceClass = SimDeviceClass.Forte, deviceManufacturer = SimDeviceManufacturer.Calvelin, Use3DModel = true, ModelObject3D = wheelbaseModel });
        // Turning the handler off and on runs its OnDisable and OnEnable again after the new
        // wheelbase entry was added.
        PanelProductGraphicsHandler.instance.gameObject.SetActive(false);
        PanelProductGraphicsHandler.instance.gameObject.SetActive(true);
        var (standIn, _) = Rig.Connect(folder);
        Rig.WaitFor(() => app.calibrationScreenOpened == 1);

        // Activating a wheelbase must show its model without reopening the pedal calibration
        // screen or bringing back the showroom button.
        PanelProductGraphicsHandler.ActivateCurrentDevice(new SimSportsDeviceIdentifier(SimDeviceType.Wheelbase, SimDeviceClass.Forte, SimDeviceManufacturer.Calvelin));
        PlayerLoop.RunFrames(2);

        Assert.True(wheelbaseModel.activeSelf);
        Assert.False(app.showroomButton.activeSelf);
        Assert.Equal(1, app.calibrationScreenOpened);
        standIn.Dispose();
    }

    [Fact]
    public void UnpluggingTheSelectedPedalClearsTheSelection()
    {
        var folder = Rig.NewFolder();
        var app = AppScene.Build(folder);
        var (standIn, _) = Rig.Connect(folder);
        Rig.WaitFor(() => app.deviceHolder.selectedPedalInvicta != null);

        standIn.Dispose();
        USBDeviceScanner.ScanDevices(folder);

        Assert.Null(app.deviceHolder.selectedPedalInvicta);
    }

    [Fact]
    public void AnOutdatedAppShowsTheButtonAndTheDialogWhoseYesOpensTheDownloadPage()
    {
        var folder = Rig.NewFolder();
        // The next test shows that 2.0 counts as up to date, so the served 2.1 is newer.
        using var server = new UpdateServer(new Dictionary<string, string> { ["version.txt"] = "2.1" });
        var app = AppScene.Build(folder);
        // The button stays hidden until the version check answers.
        Assert.False(app.updateButton.gameObject.activeSelf);

        Rig.WaitFor(() => app.dialog.activeSelf);
        var opened = Rig.Console(() => app.dialogYes.onClick.Invoke());

        Assert.True(app.updateButton.gameObject.activeSelf);
        Assert.Equal("V2.1", app.updateVersionText.text);
        Assert.Equal("Software update", app.dialogTitle.text);
        Assert.Contains("Opening URL " + SoftwareUpdateService.updateServerURL + "download.html", opened);
        Assert.False(app.dialog.activeSelf);
    }

    [Fact]
    public void AnUpToDateAppKeepsTheButtonHidden()
    {
        var folder = Rig.NewFolder();
        using var server = new UpdateServer(new Dictionary<string, string> { ["version.txt"] = "2.0" });
        var app = AppScene.Build(folder);

        Rig.WaitFor(() => SoftwareUpdateService.softwareUpdateState != UpdateState.Unknown);
        // Seventy more frames pass, so a button or dialog that appeared a little later would still
        // be caught.
        PlayerLoop.RunFrames(70);

        Assert.Equal(UpdateState.Official, SoftwareUpdateService.softwareUpdateState);
        Assert.False(app.updateButton.gameObject.activeSelf);
        Assert.False(app.dialog.activeSelf);
    }

    [Fact]
    public void AnAppKnownToBeOutdatedOnOpeningShowsTheButtonWithoutTheDialog()
    {
        var folder = Rig.NewFolder();
        // Setting the state before the scene is built makes the version look already checked. The
        // button then shows the stored version, and no dialog opens.
        SoftwareUpdateService.softwareUpdateState = UpdateState.OutDated;
        SoftwareUpdateService.onlineVersion = new System.Version(3, 0);
        var app = AppScene.Build(folder);

        PlayerLoop.RunFrames(2);

        Assert.True(app.updateButton.gameObject.activeSelf);
        Assert.Equal("V3.0", app.updateVersionText.text);
        Assert.False(app.dialog.activeSelf);
    }

    /// <summary>
    /// Rows in order: the pedal reports red and its colour wins. Next, the pedal reports 0,0,0, so
    /// the saved hue 0.5 with saturation 1 and value 0.5 is used. Last, the pedal reports 0,0,0
    /// with nothing saved, and the picker keeps its own default; that default's hue of 0.5833 is
    /// why the hue is rounded to four places.
    /// </summary>
    [Theory]
    [InlineData(255, 0, 0, -1f, 0f, 1f, 1f)]
    [InlineData(0, 0, 0, 0.5f, 0.5f, 1f, 0.5f)]
    [InlineData(0, 0, 0, -1f, 0.5833f, 1f, 1f)]
    public void TheLedColourComesFromThePedalElseTheSavedOneElseThePickerDefault(byte red, byte green, byte blue, float savedHue, float h, float s, float v)
    {
        var folder = Rig.NewFolder();
        if (savedHue >= 0)
        {
            // These keys hold the saved colour as hue, saturation and value.
            PlayerPrefs.SetFloat("InvictaPedalLEDHue", savedHue);
            PlayerPrefs.SetFloat("InvictaPedalLEDSaturation", 1f);
            PlayerPrefs.SetFloat("InvictaPedalLEDValue", 0.5f);
        }

        var app = AppScene.Build(folder);
        using var standIn = new StandIn.StandInDevice(folder, Rig.InvictaId);
        standIn.rgb[0] = red;
        standIn.rgb[1] = green;
        standIn.rgb[2] = blue;
        Rig.WaitFor(() => app.deviceHolder.selectedPedalInvicta != null);

        // Opening the panel is what loads the colour into the picker.
        app.ledPanel.SetActive(true);

        Color.RGBToHSV(app.ledPicker.colorRGB, out var pickedH, out var pickedS, out var pickedV);
        Assert.Equal((h, s, v), (System.MathF.Round(pickedH, 4), pickedS, pickedV));
        Assert.True(app.ledPicker.pickerObj.activeSelf);
    }

    [Fact]
    public void APickedColourReachesThePedalItsFlashTheSavedColourAndTheLeds()
    {
        var folder = Rig.NewFolder();
        var app = AppScene.Build(folder);
        var (standIn, pedal) = Rig.Connect(folder);
        Rig.WaitFor(() => app.deviceHolder.selectedPedalInvicta != null);
        app.ledPanel.SetActive(true);
        // Frames run before the count is taken, so renders caused by opening the panel are not
        // counted.
        PlayerLoop.RunFrames(3);
        var renderedBefore = app.renderCamera.renderedFrames;

        // This Color carries hue, saturation and value rather than red, green and blue: 0.3,1,1 is
        // a green hue and 0,1,1 is red.
        app.ledPicker.SetColorAndPickerPositionFromHSV(new Color(0.3f, 1f, 1f));
        PlayerLoop.RunFrame();
        app.ledPicker.SetColorAndPickerPositionFromHSV(new Color(0f, 1f, 1f));
        Rig.WaitFor(() => standIn.flash[47] == 0 && standIn.flash[45] == 255);

        Assert.Equal(new byte[] { 255, 0, 0 }, standIn.rgb);
        Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 0), pedal.RGB);
        Assert.Equal(Color.red, app.ledRenderer.material.color);
        Assert.Equal(Color.red, app.ledRenderer.material.GetColor("_EmissionColor"));
        // The glow's own material is tinted red at alpha 0.4 while its shared material stays
        // white, so the tint does not reach other users of the shared material.
        Assert.Equal(new Color(1f, 0f, 0f, 0.4f), app.ledGlow.material.color);
        Assert.Equal(new Color(1f, 1f, 1f, 0.4f), app.ledGlow.sharedMaterial.color);
        Assert.Equal(Color.red, app.ledGlowImage.color);
        Assert.Equal(Color.red, app.ledGlowImage.material.GetColor("_Tint"));
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Assert.Equal(1f, PlayerPrefs.GetFloat("InvictaPedalLEDSaturation", 0f));
        // Two picks give two rendered frames.
        Assert.Equal(2, app.renderCamera.renderedFrames - renderedBefore);
        standIn.Dispose();
    }

    [Fact]
    public void WithTheLedToggleOffThePickerHides()
    {
        var folder = Rig.NewFolder();
        var app = AppScene.Build(folder);
        var (standIn, _) = Rig.Connect(folder);
        Rig.WaitFor(() => app.deviceHolder.selectedPedalInvicta != null);
        // The toggle is switched off before the panel opens, so the picker decides whether to show
        // as the panel opens.
        app.ledToggle.isOn = false;

        app.ledPanel.SetActive(true);

        Assert.False(app.ledPicker.pickerObj.activeSelf);
        standIn.Dispose();
    }

    /// <summary>
    /// Point 0 is first dragged to 10, then the row's point is dragged. Dragging point 2 to 75
    /// pushes point 3 up to 75. Dragging it to 90 stops it at 80, where point 4 sits, and point 3
    /// follows. Dragging it to 10 pulls point 1 down with it. In every row the values never
    /// decrease from one point to the next.
    /// </summary>
    [Theory]
    [InlineData(2, 75f, new float[] { 10, 20, 75, 75, 80, 100 })]
    [InlineData(2, 90f, new float[] { 10, 20, 80, 80, 80, 100 })]
    [InlineData(2, 10f, new float[] { 10, 10, 10, 60, 80, 100 })]
    [InlineData(1, 5f, new float[] { 0, 5, 40, 60, 80, 100 })]
    public void DraggingACurvePointKeepsThePointsOrderedAndReachesThePedal(int point, float dragTo, float[] expected)
    {
        var folder = Rig.NewFolder();
        var app = AppScene.Build(folder);
        var (standIn, pedal) = Rig.Connect(folder);
        Rig.WaitFor(() => app.deviceHolder.selectedPedalInvicta != null);
        void Drag(int dragged, float value)
        {
            var drag = app.curveSliders[dragged].GetComponent<EventTrigger>();
            // The popup is a grandchild of the slider's third child; it shows while dragging and
            // hides when the drag ends.
            var popup = app.curveSliders[dragged].transform.GetChild(2).GetChild(0).GetChild(0).gameObject;
            drag.OnPointerDown(new PointerEventData());
            app.curveSliders[dragged].value = value;
            drag.OnDrag(new PointerEventData());
            Assert.True(popup.activeSelf);
            drag.OnEndDrag(new PointerEventData());
            Assert.False(popup.activeSelf);
        }

        Drag(0, 10);
        Drag(point, dragTo);
        // Writes to the pedal are queued, so the checks wait for the queue to drain.
        Rig.WaitFor(() => pedal.SafeFileHandleDAO.IsQueueEmptyAndTasksDone());

        Assert.Equal(expected, System.Array.ConvertAll(app.curveSliders, s => s.value));
        Assert.Equal(expected, app.curveChart.GetChartData().DataSets[0].Entries.ConvertAll(e => e.Value));
        Assert.Equal(System.Array.ConvertAll(expected, e => (int)e), pedal.AnalogSettings.AnalogPins[0].responseCurve);
        Assert.Equal(System.Array.ConvertAll(expected, e => (int)e), Enumerable.Range(0, 6).Select(i => standIn.responseCurve[0, i]));
        // The flash copy lands later than the pedal's settings, so it gets its own wait.
        Rig.WaitFor(() => Enumerable.Range(0, 6).All(i => standIn.flash[8 + i] == expected[i]));
        standIn.Dispose();
    }
}
