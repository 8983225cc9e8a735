/*
 * Drives the scenes without a player. Main sets the update server, builds AppScene, and steps
 * frames until a pedal is selected and the update state is known. It then acts once on each screen
 * and prints the outcome through Show. RunFrames steps the player loop with a 16 ms pause per
 * frame; RunUntil steps single frames until a condition holds or 15 seconds of wall time pass.
 * Main exits with 2 on wrong arguments and 1 when the wait fails. Otherwise it disposes every
 * connected device and exits with 0.
 */
using System;
using System.Diagnostics;
using System.Threading;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.SimSportsDevices.Manager;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Does Unity's part: builds the app's scene and the demo scene, runs frames, acts once as a user
/// on each screen and prints what the screen then shows.
/// usage: Example DEVICE_FOLDER UPDATE_SERVER_URL
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: Example DEVICE_FOLDER UPDATE_SERVER_URL");
            return 2;
        }

        // Exactly one trailing slash is kept: "a/b", "a/b/" and "a/b//" all become "a/b/".
        SoftwareUpdateService.updateServerURL = args[1].TrimEnd('/') + "/";
        var app = AppScene.Build(args[0]);
        if (!RunUntil(() => app.deviceHolder.selectedPedalInvicta != null && SoftwareUpdateService.softwareUpdateState != UpdateState.Unknown))
        {
            Console.Error.WriteLine("No pedal connected in " + args[0] + ", or no answer from " + args[1]);
            return 1;
        }

        // The update button polls the check once a second.
        RunFrames(70);
        var pedal = app.deviceHolder.selectedPedalInvicta;
        Show("Pedal", pedal.GetDeviceName() + ", firmware " + pedal.GetFirmwareString() + ", " + pedal.firmWareUpdateState + ", clutch " + (pedal.ClutchConnected ? "connected" : "not connected"));
        Show("Product graphics", (app.forteModel.activeSelf ? "3D model " + app.forteModel.name : app.productImage.sprite + " / " + app.productLEDImage.sprite) + " / " + app.productBackground.sprite + " / logo " + (app.productLogo.gameObject.activeSelf ? app.productLogo.sprite.ToString() : "hidden") + "; showroom button " + Visible(app.showroomButton) + "; 3D camera rendered " + app.renderCamera.renderedFrames + " frame(s)");
        Show("Notification", app.notificationText.text);
        var inputs = pedal.analogService.GetAnalogInputs();
        // Linearized values are divided by 10, so 755 prints as 75.5%. Indices 0, 1 and 2 are read
        // as throttle, brake and clutch.
        Show("Live inputs", "throttle " + inputs[0].linearized / 10f + "%, brake " + inputs[1].linearized / 10f + "%, clutch " + inputs[2].linearized / 10f + "%");
        Show("Software update", "button " + Visible(app.updateButton.gameObject) + " " + app.updateVersionText.text + "; dialog " + Visible(app.dialog) + ": " + app.dialogTitle.text + " - " + app.dialogText.text);
        // Yes is clicked only when the update dialog is actually open.
        if (app.dialog.activeSelf)
        {
            app.dialogYes.onClick.Invoke();
        }

        // Opening the panel wakes the LED components, so the next frame shows their starting
        // colours.
        app.ledPanel.SetActive(true);
        RunFrames(1);
        Show("LED screen opened", "picker " + app.ledPicker.colorRGB + ", pedal LED " + pedal.RGB);
        app.ledPicker.SetColorAndPickerPositionFromHSV(new Color(0.33f, 1f, 1f));
        RunFrames(90);
        // Prints -1 when no hue has been saved.
        Show("LED colour picked", "pedal LED " + pedal.RGB + ", 3D LED " + app.ledRenderer.material.color + ", glow " + app.ledGlow.material.color + ", saved hue " + PlayerPrefs.GetFloat("InvictaPedalLEDHue", -1));
        app.ledToggle.isOn = false;
        RunFrames(1);
        Show("LED toggle", "on graphics " + Visible(app.ledToggleButton.toggleGraphicsOn) + ", off graphics " + Visible(app.ledToggleButton.toggleGraphicsOff) + ", labels " + app.ledToggleButton.textOn.text + " / " + app.ledToggleButton.textOff.text);

        var point = app.curveSliders[2];
        var drag = point.GetComponent<EventTrigger>();
        // The value is set before the pointer events, so the drag ends at 75.
        point.value = 75;
        drag.OnPointerDown(new PointerEventData());
        drag.OnDrag(new PointerEventData());
        drag.OnEndDrag(new PointerEventData());
        // The wait result is not checked, so output follows even after the 15-second limit.
        RunUntil(() => pedal.SafeFileHandleDAO.IsQueueEmptyAndTasksDone());
        Show("Response curve point 2 dragged to 75", "sliders " + string.Join(", ", Array.ConvertAll(app.curveSliders, s => s.value)) + "; chart " + string.Join(", ", app.curveChart.GetChartData().DataSets[0].Entries.ConvertAll(e => e.Value)) + "; pedal throttle curve " + string.Join(", ", pedal.AnalogSettings.AnalogPins[0].responseCurve));

        app.calibrationBar.SliderInteractableMax.value = 100;
        app.calibrationBar.SliderInteractableMin.value = 60;
        RunFrames(1);
        Show("Calibration bar dragged to 100 and 60", "max " + app.calibrationBar.SliderInteractableMax.value + ", min " + app.calibrationBar.SliderInteractableMin.value);

        // 3.3 is a value between the slider's steps; the output shows the value the slider keeps.
        app.steppedSlider.slider.value = 3.3f;
        RunFrames(1);
        var keys = app.steppedSlider.fillUiGradient.EffectGradient.colorKeys;
        Show("Stepped slider dragged to 3.3", app.steppedSlider.pips.FindAll(p => p.activeInHierarchy).Count + " pips shown, value " + app.steppedSlider.slider.value + ", gradient " + keys[0].color + " to " + keys[1].color);

        Input.mousePosition = new Vector3(300, 200, 0);
        app.tooltipInstantiator.OnPointerEnter(new PointerEventData());
        RunFrames(70);
        var tooltip = ToolTipHolder.GetToolTipInstance();
        Show("Pointer rests on the clutch help", "tooltip " + Visible(tooltip) + " at " + tooltip.transform.position + ": " + ToolTipHolder.GetToolTipHandler().toolTipText.text);
        // Moving the pointer 10 units after the tooltip appears shows whether it stays.
        Input.mousePosition = new Vector3(310, 200, 0);
        RunFrames(1);
        Show("Pointer moves", "tooltip " + Visible(tooltip));

        app.modalAnimation.openModalWindow();
        Show("Colour styles", "button " + app.styledButtonImage.color + ", image " + app.styledImage.color + ", slider " + app.styledSliderImage.color + ", text " + app.styledText.color + ", text mesh " + app.styledTextMesh.color + ", bordered background " + app.borderedBackground.color + ", panel title " + app.panelTitle.color);

        RunDemo();
        pedal.UpdateFirmware();
        // Waits until the notification queue is empty and the text starts with "Attempting".
        RunUntil(() => DialogBoxHandler.notificationQueue.IsEmpty && app.notificationText.text.StartsWith("Attempting"));
        Show("Firmware update", app.notificationText.text);
        foreach (var device in GlobalDeviceManager.connectedSimSportsDevices.Values)
        {
            device.Dispose();
        }

        return 0;
    }

    static void RunDemo()
    {
        var demo = DemoScene.Build();
        demo.picker.pickedColor = new Color(1f, 0.5f, 0f);
        RunFrames(1);
        Show("Demo colour picked", demo.pickedText.text.Replace("\n", ", "));
        Input.ReleaseKey(KeyCode.Return);
        RunFrames(1);
        demo.characterSelector.Select("Knight");
        Show("Character selector", demo.characterText.text);
        demo.audioPlayer.PlayClip(new AudioClip("Click"));
        demo.audioPlayer.StopClip();
        demo.menuButtons.MoveRight();
        RunFrames(1);
        Show("Swipe menu moved right", "centred " + Array.Find(demo.menuItems, SwipeMenu.Menu.instance.MenuCentred).gameObject.name + "; shown titles: " + string.Join(", ", Array.ConvertAll(Array.FindAll(demo.menuTexts, t => t.enabled), t => t.GetComponent<TextMesh>().text)));
        demo.starUpdater.UpdateStar();
        demo.colourUpdater.UpdateColour(demo.menuItems[0]);
        Show("Menu item clicked", demo.loadText.text + ", star 1 " + demo.stars[0].sprite + ", text colour " + demo.colourText.color);
        Input.SetAxis("Mouse X", 0.25f);
        Show("Mouse axis x", Helper.GetMouseAxis(MouseAxis.x).ToString());
        var readme = new Readme { title = "Pedal configurator", sections = new[] { new Readme.Section { heading = "Start", text = "Plug a pedal in." } } };
        Show("Readme", readme.title + ": " + readme.sections[0].heading);
    }

    static void Show(string what, string shows) => Console.WriteLine("== " + what + ": " + shows);

    static string Visible(GameObject gameObject) => gameObject.activeInHierarchy ? "shown" : "hidden";

    /// <summary>
    /// Each iteration runs one player loop frame and then sleeps 16 ms.
    /// </summary>
    static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(16);
        }
    }

    /// <summary>
    /// The condition is tested before any frame, so one that already holds returns true without
    /// running a frame. The 15-second limit is wall time, checked only between frames.
    /// </summary>
    static bool RunUntil(Func<bool> condition)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.ElapsedMilliseconds > 15000)
            {
                return false;
            }

            RunFrames(1);
        }

        return true;
    }
}
