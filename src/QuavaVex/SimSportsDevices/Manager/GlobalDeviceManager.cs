/*
 * Tracks sim sports devices in two concurrent dictionaries keyed by device hash id: one for
 * devices still initializing, one for connected devices. DeviceChangedEvent is raised when a
 * device enters or leaves the connected set. The static constructor finds every concrete
 * ISimSportsDevice implementation in the loaded assemblies and reads each one's static DeviceIds
 * into a type-to-ids map. CreateSimSportsDevice instantiates those types by reflection. A device
 * moves from initializing to connected through MoveFromInitializingToConnected, which reuses
 * AddDevice.
 */
namespace QuavaVex.SimSportsDevices.Manager
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using QuavaVex.Services;
    using QuavaVex.SimSportsDevices.Devices;

    using Microsoft.Win32.SafeHandles;

    public static class GlobalDeviceManager
    {
        // implementations of ISimSportsDevice
        public static readonly IEnumerable<Type> SimSportsDeviceTypes;

        /// <summary>
        /// Built once in the static constructor; a type without a DeviceIds property has no entry.
        /// </summary>
        private static ConcurrentDictionary<Type, string[]> simSportsDeviceIdsDict;

        public static readonly ConcurrentDictionary<int, SimSportsDevice> connectedSimSportsDevices;

        public static readonly ConcurrentDictionary<int, SimSportsDevice> initializingSimSportsDevices;

        /// <summary>
        /// SimSportsDeviceTypes must be assigned before PopulateSimSportsDeviceIds runs, because
        /// that method iterates it.
        /// </summary>
        static GlobalDeviceManager()
        {
            connectedSimSportsDevices = new ConcurrentDictionary<int, SimSportsDevice>();
            initializingSimSportsDevices = new ConcurrentDictionary<int, SimSportsDevice>();
            SimSportsDeviceTypes = GetImplementationsOf<ISimSportsDevice>();
            PopulateSimSportsDeviceIds();
        }

        public static void AddDevice(SimSportsDevice newDevice)
        {
            // If the hash is already present, the stored device is kept and newDevice is dropped,
            // but the Added event below still fires with newDevice's type and hash.
            connectedSimSportsDevices.AddOrUpdate(
                newDevice.GetDeviceHashId(),
                newDevice,
                (hash, existingDevice) => { return existingDevice; });
            OnDeviceChangedEvent(new DeviceChangedEventArgs(DeviceChangedEventType.Added, newDevice.GetDeviceIdentifier().deviceType, newDevice.GetDeviceHashId()));
        }

        public static bool TryRemoveDevice(int hashId, out SimSportsDevice outDevice)
        {
            if (connectedSimSportsDevices.TryRemove(hashId, out var device))
            {
                outDevice = device;
                // The event fires only after a successful removal; an unknown hash returns false
                // with a null out value and no event.
                OnDeviceChangedEvent(new DeviceChangedEventArgs(DeviceChangedEventType.Removed, device.GetDeviceIdentifier().deviceType, device.GetDeviceHashId())); return true;
            }

            outDevice = null;
            return false;
        }

        public static bool MoveFromInitializingToConnected(SimSportsDevice device)
        {
            // The argument only supplies the key; the instance moved is the one stored under that
            // hash. Returns false if nothing was initializing under it.
            if (initializingSimSportsDevices.TryRemove(device.GetDeviceHashId(), out var initializingDevice))
            {
                AddDevice(initializingDevice);
                return true;
            }

            return false;
        }

        public static List<T> GetAllDevicesOfType<T>()
            where T : SimSportsDevice
        {
            // IsAssignableFrom also matches subclasses of T, so the Cast that follows cannot fail.
            return connectedSimSportsDevices.Values.Where(device => typeof(T).IsAssignableFrom(device.GetType())).Cast<T>().ToList();
        }

        public static List<SimSportsDevice> GetAllDevicesOfType(SimDeviceType deviceType)
        {
            var deviceList = new List<SimSportsDevice>();
            foreach (var device in connectedSimSportsDevices.Values)
            {
                // Needs an exact match on the type each device reports, not a test of its class
                // hierarchy.
                if (device.GetSupportedDeviceType() == deviceType)
                {
                    deviceList.Add(device);
                }
            }

            return deviceList;
        }

        public static event EventHandler<DeviceChangedEventArgs> DeviceChangedEvent;

        private static void OnDeviceChangedEvent(DeviceChangedEventArgs e)
        {
            // The sender is null because the manager is static.
            DeviceChangedEvent?.Invoke(null, e);
        }

        public static SimSportsDevice CreateSimSportsDevice(Type type, string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle)
        {
            // Only types found at startup can be created, and any other type yields null. The
            // chosen type needs a constructor taking a string and two SafeFileHandles, or
            // Activator.CreateInstance throws.
            return (from implementation in SimSportsDeviceTypes where implementation == type select Activator.CreateInstance(implementation, USBPath, writeHandle, readHandle)).Cast<SimSportsDevice>().FirstOrDefault();
        }

        public static ConcurrentDictionary<Type, string[]> GetSimSportsDeviceIdsDict()
        {
            return simSportsDeviceIdsDict;
        }

        private static void PopulateSimSportsDeviceIds()
        {
            simSportsDeviceIdsDict = new ConcurrentDictionary<Type, string[]>();
            foreach (var type in SimSportsDeviceTypes)
            {
                // Looks up a public property by name; GetValue(null) needs it to be static, and a
                // missing property is logged with the stack trace and the type skipped.
                var simDeviceIdsInfo = type.GetProperty("DeviceIds");
                if (simDeviceIdsInfo == null)
                {
                    ErrorInformer.AddErrorMessage("GlobalDeviceManager.PopulateSimSportsDeviceIds - simDeviceIdsInfo was null\n" + Environment.StackTrace);
                }
                else
                {
                    simSportsDeviceIdsDict[type] = (string[])simDeviceIdsInfo.GetValue(null);
                }
            }
        }

        private static IEnumerable<Type> GetImplementationsOf<TInterface>()
        {
            var interfaceType = typeof(TInterface);

            // The result is a deferred LINQ query, so each enumeration of SimSportsDeviceTypes
            // scans the loaded assemblies again. GetTypes throws ReflectionTypeLoadException if an
            // assembly's types cannot be loaded.
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetTypes().Where(
                        type => type.IsInterface == false && interfaceType.IsAssignableFrom(type) && type.IsAbstract == false));
        }
    }
}
