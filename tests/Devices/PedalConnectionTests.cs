using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuavaVex.Services.USBHandler;
using QuavaVex.SimSportsDevices;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using QuavaVex.SimSportsDevices.Manager;
using Xunit;

public class PedalConnectionTests
{
    [Theory]
    [InlineData(Rig.ForteId, typeof(SimSportsPedalForte), SimDeviceClass.Forte, SimDeviceManufacturer.Calvelin)]
    [InlineData(Rig.InvictaId, typeof(SimSportsPedalInvicta), SimDeviceClass.Invicta, SimDeviceManufacturer.Calvelin)]
    [InlineData(Rig.TellazaId, typeof(SimSportsPedalTellazaInvicta), SimDeviceClass.Invicta, SimDeviceManufacturer.Tellaza)]
    public void ScanConnectsThePedalClassOfItsUsbIdWithItsSettingsRead(string usbId, Type pedalClass, SimDeviceClass deviceClass, SimDeviceManufacturer manufacturer)
    {
        var folder = Rig.NewFolder();
        var events = new List<DeviceChangedEventArgs>();
        EventHandler<DeviceChangedEventArgs> record = (sender, e) => events.Add(e);
        GlobalDeviceManager.DeviceChangedEvent += record;
        // The try/finally removes the handler from the static event even when an assert fails. A
        // handler left behind would keep recording in other tests.
        try
        {
            var standIn = new StandIn.StandInDevice(folder, usbId);
            // Every setting is changed from its default before connecting, so the asserts prove
            // the values were read from the device.
            standIn.clutchConnected = true;
            standIn.calibrationMax[1] = 3900;
            standIn.deadzoneMin[1] = 25;
            standIn.responseCurve[2, 3] = 70;
            standIn.responseCurveActive[2] = true;
            standIn.rgb[0] = 200;
            var pedal = Rig.Connect(standIn);

            Assert.IsType(pedalClass, pedal);
            Assert.True(pedal.initialized);
            // The Added event can arrive after Connect returns, so the test waits for it before
            // checking that there is exactly one.
            Rig.WaitFor(() => events.Count > 0);
            Assert.Equal(DeviceChangedEventType.Added, Assert.Single(events).eventType);
            Assert.Equal(pedal.GetDeviceHashId(), events[0].hashId);
            Assert.Equal(deviceClass, pedal.GetDeviceIdentifier().deviceClass);
            Assert.Equal(manufacturer, pedal.GetDeviceIdentifier().deviceManufacturer);
            Assert.Equal("Mar 15 202110:00:00", pedal.GetFirmwareString());
            Assert.True(pedal.ClutchConnected);
            Assert.Equal(3900, pedal.AnalogSettings.AnalogPins[1].calibrationMax);
            Assert.Equal(100, pedal.AnalogSettings.AnalogPins[1].calibrationMin);
            Assert.Equal(25, pedal.AnalogSettings.AnalogPins[1].deadzoneMin);
            // Only point 3 of pin 2 was changed, from 60 to 70. The other points keep 0, 20, 40,
            // 80 and 100.
            Assert.Equal(new[] { 0, 20, 40, 70, 80, 100 }, pedal.AnalogSettings.AnalogPins[2].responseCurve);
            Assert.True(pedal.AnalogSettings.AnalogPins[2].responseCurveActive);
            // rgb[0] = 200 becomes the red channel, with alpha 255 and green and blue left at 0.
            Assert.Equal(System.Drawing.Color.FromArgb(255, 200, 0, 0), pedal.RGB);
            standIn.Dispose();
        }
        finally
        {
            GlobalDeviceManager.DeviceChangedEvent -= record;
        }
    }

    [Fact]
    public void UnpluggingRemovesAndDisposesThePedal()
    {
        var folder = Rig.NewFolder();
        var (standIn, pedal) = Rig.Connect(folder);
        DeviceChangedEventArgs removed = null;
        EventHandler<DeviceChangedEventArgs> record = (sender, e) => removed = e;
        GlobalDeviceManager.DeviceChangedEvent += record;

        standIn.Dispose();
        USBDeviceScanner.ScanDevices(folder);
        GlobalDeviceManager.DeviceChangedEvent -= record;

        Assert.Equal(DeviceChangedEventType.Removed, removed.eventType);
        Assert.Equal(pedal.GetDeviceHashId(), removed.hashId);
        Assert.True(pedal.disposed);
        Assert.Empty(GlobalDeviceManager.connectedSimSportsDevices);
    }

    [Fact]
    public void RegistryQueriesTakeSubclassesByTypeAndExactMatchesByDeviceType()
    {
        var folder = Rig.NewFolder();
        var (invictaStandIn, invicta) = Rig.Connect(folder, Rig.InvictaId);
        var (tellazaStandIn, tellaza) = Rig.Connect(folder, Rig.TellazaId);
        var (forteStandIn, forte) = Rig.Connect(folder, Rig.ForteId);

        // Asking by class also returns subclasses, so the two pedals of the Invicta class family
        // are both returned. The order is not fixed, so both sides are sorted by hash code before
        // comparing.
        Assert.Equal(new SimSportsPedal[] { invicta, tellaza }.OrderBy(p => p.GetHashCode()), GlobalDeviceManager.GetAllDevicesOfType<SimSportsPedalInvicta>().OrderBy(p => p.GetHashCode()));
        Assert.Equal(3, GlobalDeviceManager.GetAllDevicesOfType<SimSportsPedal>().Count);
        // Asking by SimDeviceType counts all three pedals, and none of them is a Display.
        Assert.Equal(3, GlobalDeviceManager.GetAllDevicesOfType(SimDeviceType.Pedal).Count);
        Assert.Empty(GlobalDeviceManager.GetAllDevicesOfType(SimDeviceType.Display));
        invictaStandIn.Dispose();
        tellazaStandIn.Dispose();
        forteStandIn.Dispose();
    }

    [Fact]
    public void AFileWithoutAKnownUsbIdIsNotOpened()
    {
        var folder = Rig.NewFolder();
        // The name follows the scanner's file pattern, but vid_1234&pid_0001 is not a known USB
        // id, so the file is never opened.
        File.WriteAllText(Path.Combine(folder, "hid#vid_1234&pid_0001#1"), "");

        USBDeviceScanner.ScanDevices(folder);

        Assert.Empty(GlobalDeviceManager.initializingSimSportsDevices);
    }
}
