/*
 * Brings GlobalDeviceManager in line with the files of a device folder on each ScanDevices call. A
 * new file whose lower-cased path holds an id of a device class is opened and registered as
 * initializing. A file that has gone has its device taken from the connected or initializing set
 * and disposed. knownPaths, kept across calls, ties each opened path to its device's hash id.
 */
namespace QuavaVex.Services.USBHandler
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using QuavaVex.SimSportsDevices;
    using QuavaVex.SimSportsDevices.Manager;

    /// <summary>
    /// Looks at the device paths in a folder: a new path whose name holds a DeviceId of a device
    /// class becomes a device of that class, and a path that has gone takes its device with it.
    /// </summary>
    public static class USBDeviceScanner
    {
        private static readonly Dictionary<string, int> knownPaths = new Dictionary<string, int>();

        public static void ScanDevices(string deviceFolder)
        {
            // A missing folder counts as empty, so every known device is removed.
            var paths = Directory.Exists(deviceFolder) ? Directory.GetFiles(deviceFolder) : new string[0];
            foreach (var path in paths.Where(p => !knownPaths.ContainsKey(p)))
            {
                // Ids are matched against the lower-cased path; when several classes match, the
                // first in the dictionary's enumeration order wins.
                var type = GlobalDeviceManager.GetSimSportsDeviceIdsDict()
                    .Where(pair => pair.Value.Any(id => path.ToLower().Contains(id)))
                    .Select(pair => pair.Key)
                    .FirstOrDefault();
                // An unmatched path is not recorded, so it is checked again on every scan.
                if (type != null)
                {
                    Connect(type, path);
                }
            }

            foreach (var gone in knownPaths.Keys.Except(paths).ToList())
            {
                if (GlobalDeviceManager.TryRemoveDevice(knownPaths[gone], out var device)
                    || GlobalDeviceManager.initializingSimSportsDevices.TryRemove(knownPaths[gone], out device))
                {
                    device.Dispose();
                }

                knownPaths.Remove(gone);
            }
        }

        private static void Connect(Type type, string path)
        {
            try
            {
                var writeHandle = File.OpenHandle(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                var readHandle = File.OpenHandle(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                var device = GlobalDeviceManager.CreateSimSportsDevice(type, path, writeHandle, readHandle);
                GlobalDeviceManager.initializingSimSportsDevices[device.GetDeviceHashId()] = device;
                // Recorded last, so a path whose opening or device creation threw is retried on
                // the next scan.
                knownPaths[path] = device.GetDeviceHashId();
            }
            catch (Exception e)
            {
                ErrorInformer.AddErrorMessage("Could not open device " + path + ": " + e.Message);
            }
        }
    }
}
