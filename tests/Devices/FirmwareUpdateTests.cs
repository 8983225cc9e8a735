using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.FirmwareVersions;
using QuavaVex.Services;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.Services.USBHandler;
using QuavaVex.SimSportsDevices;
using QuavaVex.SimSportsDevices.Devices;
using QuavaVex.SimSportsDevices.Manager;
using UnityEngine;
using Xunit;

public class FirmwareUpdateTests
{
    [Fact]
    public void AnStmPedalWithOlderFirmwareIsOutDatedAndTellsTheUser()
    {
        var folder = Rig.NewFolder();
        using var server = new UpdateServer(new Dictionary<string, string> { ["firmware/STM/date.txt"] = "2021-06-01 12:00:00" });

        var (standIn, pedal) = Rig.Connect(folder);

        Assert.Equal(UpdateState.OutDated, pedal.firmWareUpdateState);
        // TryDequeue takes the notification out of the shared static queue, so it cannot break
        // tests that assert the queue is empty.
        Assert.True(DialogBoxHandler.notificationQueue.TryDequeue(out var notification));
        Assert.Equal("New update available for Invicta Pedals", notification.Item1);
        standIn.Dispose();
    }

    [Fact]
    public void WithoutAnUpdateServerTheFirmwareStateStaysUnknown()
    {
        // With no UpdateServer running there is no published date to compare against, so the state
        // stays Unknown and no notification is queued.
        var (standIn, pedal) = Rig.Connect(Rig.NewFolder());

        Assert.Equal(UpdateState.Unknown, pedal.firmWareUpdateState);
        Assert.Empty(DialogBoxHandler.notificationQueue);
        standIn.Dispose();
    }

    [Fact]
    public void APedalReportingProcessorTypeZeroIsPicAndJudgedByItsVersionString()
    {
        // The server publishes only firmware/UGrB/date.txt. The pedal reports OutDated, so the
        // first word of its PIC version string picked that file, and 2020-03-01 was judged older
        // than 2020-06-01.
        var folder = Rig.NewFolder();
        using var server = new UpdateServer(new Dictionary<string, string> { ["firmware/UGrB/date.txt"] = "2020-06-01" });
        // processorType 0 is what makes the pedal report ProcessorType.PIC, as asserted below.
        using var standIn = new StandIn.StandInDevice(folder, Rig.InvictaId) { processorType = 0, firmwareString = "UGrB 2020-03-01" };

        var pedal = Rig.Connect(standIn);

        Assert.Equal(ProcessorType.PIC, pedal.ProcessorType);
        Assert.Equal(UpdateState.OutDated, pedal.firmWareUpdateState);
    }

    [Fact]
    public void PedalUpdateDownloadsSetsBootLoaderModeOnThatPedalAndStopsWithoutTheWindowsFlasher()
    {
        var folder = Rig.NewFolder();
        using var server = new UpdateServer(new Dictionary<string, string> { ["firmware/STM/date.txt"] = "2021-03-15 10:00:00", ["firmware/STM/firmware.bin"] = "STM image" });
        // The holder is created before any pedal connects, so PedalDeviceHolder.instance exists
        // and can record the first pedal as selectedPedalInvicta.
        new GameObject("devices").AddComponent<PedalDeviceHolder>();
        var (selectedStandIn, selected) = Rig.Connect(folder, Rig.ForteId);
        var (standIn, pedal) = Rig.Connect(folder, Rig.TellazaId);

        pedal.UpdateFirmware();
        Rig.WaitFor(() => standIn.bootLoaderMode);

        Assert.Same(selected, PedalDeviceHolder.instance.selectedPedalInvicta);
        Assert.False(selectedStandIn.bootLoaderMode);
        Assert.Equal("STM image", File.ReadAllText(SoftwareUpdateService.GetDownloadFolder() + "Pedal_STM.bin"));
        Assert.True(DialogBoxHandler.notificationQueue.TryDequeue(out var notification));
        Assert.Equal("Attempting update of " + pedal.GetDeviceName(), notification.Item1);
        // Exactly one notification is queued: the "Attempting update of" message for the pedal
        // that was updated.
        Assert.Empty(DialogBoxHandler.notificationQueue);
        standIn.Dispose();
        selectedStandIn.Dispose();
    }

    [Theory]
    [InlineData("UGrD 2020-03-01 UGT G4", "Race LCD v2 RGB", RaceLCDFeatureVersion.fv2_3, Compatible.isCompatible, UpdateState.OutDated)]
    [InlineData("CCrE 2019-07-01 UGT G4", "ObvaRo GT-X", RaceLCDFeatureVersion.fv2_1, Compatible.NeedFirmwareUpdate, UpdateState.Unknown)]
    [InlineData("UGrB 2017-03-18", "Race LCD v1", RaceLCDFeatureVersion.fv1_0, Compatible.isCompatible, UpdateState.Unknown)]
    [InlineData("XXrA 2020-03-01 UGT G4", "Race LCD", RaceLCDFeatureVersion.fv1_0, Compatible.Incompatible, UpdateState.Unknown)]
    public void RaceLcdIsKnownByItsFirmwareString(string firmware, string name, RaceLCDFeatureVersion feature, Compatible compatible, UpdateState updateState)
    {
        // The rows show the first word of the LCD firmware string choosing the name, feature
        // version and compatibility. UGrD gives the v2 RGB display; because the server's
        // 2020-06-01 is later than 2020-03-01, it is OutDated. CCrE is known but needs a firmware
        // update. UGrB with no trailing "UGT G4" is the v1 display. An unknown prefix such as XXrA
        // falls back to "Race LCD" and Incompatible. Every row except UGrD stays Unknown, because
        // the server publishes only a UGrD date.
        var folder = Rig.NewFolder();
        using var server = new UpdateServer(new Dictionary<string, string> { ["firmware/UGrD/date.txt"] = "2020-06-01" });
        // The LCD's USB id is not one the scanner recognises, so OpenRaceLcd creates and registers
        // the device by hand.
        using var standIn = new StandIn.StandInDevice(folder, "vid_2433&pid_1000") { lcdFirmwareString = firmware };

        var lcd = OpenRaceLcd(standIn);

        Assert.Equal(name, lcd.GetDeviceName());
        // Field reads private members of RaceLCD by reflection. Renaming raceLCDFeatVersion or
        // compatible breaks these asserts only when the tests run.
        Assert.Equal(feature, Field(lcd, "raceLCDFeatVersion"));
        Assert.Equal(compatible, Field(lcd, "compatible"));
        Assert.Equal(updateState, lcd.firmWareUpdateState);
        lcd.Dispose();
    }

    [Fact]
    public void RaceLcdUpdateRunsOnTheDeviceQueueAndStopsWithoutTheUpdater()
    {
        var folder = Rig.NewFolder();
        // The server is running but serves no files.
        using var server = new UpdateServer(new Dictionary<string, string>());
        using var standIn = new StandIn.StandInDevice(folder, "vid_2433&pid_1000") { lcdFirmwareString = "UGrD 2020-03-01 UGT G4" };
        var lcd = OpenRaceLcd(standIn);

        lcd.UpdateFirmware();
        // The update runs on the device's queue, so the test waits for fwApp.txt to appear in the
        // download folder.
        Rig.WaitFor(() => File.Exists(SoftwareUpdateService.GetDownloadFolder() + "fwApp.txt"));

        Assert.StartsWith("fwApp:" + SoftwareUpdateService.GetInstallFolderPath(), File.ReadAllText(SoftwareUpdateService.GetDownloadFolder() + "fwApp.txt"));
        Assert.False(File.Exists(SoftwareUpdateService.GetDownloadFolder() + "filePath.txt"));
        Assert.False(standIn.bootLoaderMode);
        lcd.Dispose();
    }

    [Fact]
    public void FirmwareThatFailsToParseIsReportedAndEndsInitializingWithoutConnecting()
    {
        var folder = Rig.NewFolder();
        // errorMessages is static and the wait below counts to exactly two, so earlier entries are
        // cleared first.
        ErrorInformer.errorMessages.Clear();
        // "Mar 15" is too short to parse as an STM macro, like the "Jun 07" case that throws in
        // the date test further down.
        using var pedalStandIn = new StandIn.StandInDevice(folder, Rig.InvictaId) { firmwareString = "Mar 15" };
        // A two-letter first word is not a known LCD family, so parsing this firmware string
        // fails.
        using var lcdStandIn = new StandIn.StandInDevice(folder, "vid_2433&pid_1000") { lcdFirmwareString = "AB 2020-03-01 UGT G4" };
        // Both handles allow shared read and write access, so the write handle and the read handle
        // can be open on the same file at once.
        var write = File.OpenHandle(lcdStandIn.LinkPath, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
        var read = File.OpenHandle(lcdStandIn.LinkPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

        // Unlike OpenRaceLcd, the test does not register this LCD in initializingSimSportsDevices.
        // Only the pedal, which the scan registers, shows up there below.
        var lcd = GlobalDeviceManager.CreateSimSportsDevice(typeof(RaceLCD), lcdStandIn.LinkPath, write, read);
        USBDeviceScanner.ScanDevices(folder);
        // The test waits for two errors, one for each device whose firmware failed to parse.
        Rig.WaitFor(() => ErrorInformer.errorMessages.Count == 2);

        var pedal = Assert.Single(GlobalDeviceManager.initializingSimSportsDevices.Values);
        // Both devices end neither initializing nor initialized, and neither reaches
        // connectedSimSportsDevices.
        Assert.All(new[] { lcd, pedal }, device => Assert.False(device.initializingCurrently || device.initialized));
        Assert.Empty(GlobalDeviceManager.connectedSimSportsDevices);
        lcd.Dispose();
    }

    [Fact]
    public void StmDateMacroParsesAndComparesByDate()
    {
        // In the device's macro, the year and the time run together with no space between them.
        var version = DateBasedFirmwareVersion.FromSTMDateTimeMacro("Jun 07 202114:05:09");

        Assert.Equal(new DateTime(2021, 6, 7, 14, 5, 9), version.date);
        // presentableString puts back the missing space between the year and the time.
        Assert.Equal("Jun 07 2021 14:05:09", version.presentableString);
        // The online date 2021-06-08 is a day later than the device's date, so Compare gives
        // OutDated. The next line shows that Compare also stores that result in updateState.
        Assert.Equal(UpdateState.OutDated, version.Compare(DateBasedFirmwareVersion.FromOnlineFile("2021-06-08")));
        Assert.Equal(UpdateState.OutDated, version.updateState);
        // An online file may give a date alone or a date and time. When it equals the device's
        // date and time exactly, the result is Official. An online date earlier than the device's,
        // such as 2021-01-01, gives Beta.
        Assert.Equal(UpdateState.Official, version.Compare(DateBasedFirmwareVersion.FromOnlineFile("2021-06-07 14:05:09")));
        Assert.Equal(UpdateState.Beta, version.Compare(DateBasedFirmwareVersion.FromOnlineFile("2021-01-01")));
    }

    [Fact]
    public void BadFirmwareDatesThrowFromTheDeviceAndGiveNullFromTheServer()
    {
        // The two parsers fail differently. Device strings throw on a bad month or a missing year,
        // and a null device string gives null. Server text gives null on any bad input. Callers
        // that parse what a device reports must therefore catch exceptions.
        Assert.Null(DateBasedFirmwareVersion.FromSTMDateTimeMacro(null));
        Assert.ThrowsAny<Exception>(() => DateBasedFirmwareVersion.FromSTMDateTimeMacro("Xyz 07 202114:05:09"));
        Assert.ThrowsAny<Exception>(() => DateBasedFirmwareVersion.FromSTMDateTimeMacro("Jun 07"));
        Assert.Null(DateBasedFirmwareVersion.FromOnlineFile("not a date"));
        Assert.Null(DateBasedFirmwareVersion.FromOnlineFile(null));
    }

    private static RaceLCD OpenRaceLcd(StandIn.StandInDevice standIn)
    {
        var write = File.OpenHandle(standIn.LinkPath, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
        var read = File.OpenHandle(standIn.LinkPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        var events = new List<DeviceChangedEventArgs>();
        // The handler is subscribed before the device is created, so an Added event raised during
        // initialization is not missed.
        EventHandler<DeviceChangedEventArgs> record = (sender, e) => events.Add(e);
        GlobalDeviceManager.DeviceChangedEvent += record;
        var lcd = (RaceLCD)GlobalDeviceManager.CreateSimSportsDevice(typeof(RaceLCD), standIn.LinkPath, write, read);
        // Registered as the scan registers a device, since no USB id names a Race LCD.
        GlobalDeviceManager.initializingSimSportsDevices[lcd.GetDeviceHashId()] = lcd;
        Rig.WaitFor(() => events.Count > 0);
        // DeviceChangedEvent is static. Unsubscribing stops later tests from adding events to this
        // list.
        GlobalDeviceManager.DeviceChangedEvent -= record;

        Assert.True(lcd.initialized);
        Assert.Equal(DeviceChangedEventType.Added, Assert.Single(events).eventType);
        Assert.Equal(SimDeviceType.Display, events[0].deviceType);
        // The registry finds the LCD by SimDeviceType.Display, and it is the only display there.
        Assert.Same(lcd, Assert.Single(GlobalDeviceManager.GetAllDevicesOfType(SimDeviceType.Display)));
        return lcd;
    }

    private static object Field(RaceLCD lcd, string name)
    {
        // GetField gives null for a name that does not exist, and GetValue then throws a
        // NullReferenceException.
        return typeof(RaceLCD).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lcd);
    }
}
