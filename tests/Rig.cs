using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.Services.USBHandler;
using QuavaVex.SimSportsDevices.Devices.Pedals;
using QuavaVex.SimSportsDevices.Manager;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: an empty scene and device registry, a device folder, and waiting while
/// frames run.
/// </summary>
public static class Rig
{
    public const string ForteId = "vid_2433&pid_f101&rev_0200&col02";
    public const string InvictaId = "vid_2433&pid_f100&rev_0200&col02";
    public const string TellazaId = "vid_2433&pid_f102&rev_0200&col02";

    public static string NewFolder()
    {
        PlayerLoop.Clear();
        foreach (var device in GlobalDeviceManager.connectedSimSportsDevices.Values.Concat(GlobalDeviceManager.initializingSimSportsDevices.Values))
        {
            device.Dispose();
        }

        GlobalDeviceManager.connectedSimSportsDevices.Clear();
        GlobalDeviceManager.initializingSimSportsDevices.Clear();
        DialogBoxHandler.notificationQueue.Clear();
        // Nothing listens on port 1, so a test without an update server gets no answer at once.
        SoftwareUpdateService.updateServerURL = "http://127.0.0.1:1/";
        SoftwareUpdateService.softwareUpdateState = UpdateState.Unknown;
        var folder = Directory.CreateTempSubdirectory("devices").FullName;
        PlayerPrefs.FilePath = Path.Combine(folder, "prefs.txt");
        return folder;
    }

    public static void WaitFor(Func<bool> condition)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.ElapsedMilliseconds < 10000, "timed out");
            PlayerLoop.RunFrame();
            Thread.Sleep(2);
        }
    }

    /// <summary>
    /// What Unity's stand-in printed while act ran.
    /// </summary>
    public static string Console(Action act)
    {
        var output = new StringWriter();
        var previous = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            System.Console.SetOut(previous);
        }

        return output.ToString();
    }

    /// <summary>
    /// Plugs a stand-in pedal in and waits until the scan has connected it.
    /// </summary>
    public static (StandInDevice, SimSportsPedal) Connect(string folder, string usbId = InvictaId)
    {
        var standIn = new StandInDevice(folder, usbId);
        return (standIn, Connect(standIn));
    }

    public static SimSportsPedal Connect(StandInDevice standIn)
    {
        USBDeviceScanner.ScanDevices(Path.GetDirectoryName(standIn.LinkPath));
        WaitFor(() => GlobalDeviceManager.connectedSimSportsDevices.Values.Any(d => d.GetDeviceUSBPath() == standIn.LinkPath));
        return (SimSportsPedal)GlobalDeviceManager.connectedSimSportsDevices.Values.First(d => d.GetDeviceUSBPath() == standIn.LinkPath);
    }
}
