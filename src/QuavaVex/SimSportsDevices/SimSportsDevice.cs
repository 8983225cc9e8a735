/*
 * Abstract base for connected HID devices. It keeps the USB path, and a hash of it, as the
 * device's identity and owns the SafeFileHandleDAO that subclasses hand to their services. It also
 * tracks the connection, initialization and disposal flags and raises property changes, including
 * RGB updates, through an overridable method. Subclasses supply names, identifiers, firmware
 * access, initialization and firmware update.
 */
using System;
using System.Drawing;
using System.Linq;
using QuavaVex;
using QuavaVex.Services;
using QuavaVex.Services.DAO;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.SimSportsDevices;
using Race_Hub_Scripts.SimSportsDevices.DataObjects;
using Microsoft.Win32.SafeHandles;
using Race_Hub_Scripts;

/*
 * Abstract class all simsports pedal and other sim equipment from Calvelin and sub companies should inherit from. 
 * 
 * Part of the architecture to easily add support for other devices than the 'invicta' pedals
 * Never forget to call the initialize function in the device constructor if the device is still active.
 */


namespace QuavaVex.SimSportsDevices
{
    public abstract partial class SimSportsDevice : ISimSportsDevice, IDisposable
    {
        private readonly string USBPath;
        /// <summary>
        /// Hash of the USB path, taken once in the constructor, so devices on the same path share
        /// it.
        /// </summary>
        private readonly int hashId;
        public bool connected = false;
        protected QuavaVex.Services.DAO.SafeFileHandleDAO safeFileHandleDAO;
        public QuavaVex.Services.DAO.SafeFileHandleDAO SafeFileHandleDAO => safeFileHandleDAO;
        public bool disposed = false;
        public bool initialized = false;
        public bool initializingCurrently = false;

        //HID Information
        private System.Drawing.Color rgb;
        public int inputDeviceId;
        public UpdateState firmWareUpdateState;
        public event EventHandler<DevicePropertyEventArgs> propertyChangedEvent;

        protected static string UiName => Name;

        public int NUMBER_OF_ANALOG_PINS => 0;

        protected static SimDeviceType SimDeviceType => DeviceIdentifier.deviceType;

        protected static SimDeviceClass SimDeviceClass => DeviceIdentifier.deviceClass;


        /// <summary>
        /// Every set raises an RGB event with pin index -1, even when the colour is unchanged.
        /// </summary>
        public Color RGB
        {
            get => this.rgb;
            set
            {
                this.rgb = value;
                OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.RGB, -1, value));
            }
        }

        /// <summary>
        /// Builds the DAO from the path and both handles; a null USBPath throws at GetHashCode
        /// before the DAO is created.
        /// </summary>
        public SimSportsDevice(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle, uint bufferSize = 64)
        {
            this.USBPath = USBPath;
            this.hashId = USBPath.GetHashCode();

            safeFileHandleDAO = new QuavaVex.Services.DAO.SafeFileHandleDAO(USBPath, writeHandle, readHandle);
        }

        public abstract string GetFirmwareString();
        public int GetDeviceHashId() => this.hashId;
        public abstract string GetDeviceName();

        public abstract string GetDeviceUiName();

        public abstract SimSportsDeviceIdentifier GetDeviceIdentifier();

        public string GetDeviceUSBPath() => this.USBPath ?? "";
        public abstract SimDeviceType GetSupportedDeviceType();

        protected abstract void Initialize();
        
        public abstract void UpdateFirmware();

        public virtual void OnPropertyChangedEvent(DevicePropertyEventArgs e)
        {
            // The handler is copied to a local so an unsubscribe between the null check and Invoke
            // cannot cause a null call.
            EventHandler<DevicePropertyEventArgs> updatedHandler = propertyChangedEvent;
            updatedHandler?.Invoke(this, e);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path does work: it clears connected, disposes the DAO and sets
        /// disposed, so later calls do nothing. A call with disposing false changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    connected = false;
                    safeFileHandleDAO.Dispose();
                    this.disposed = true;
                }
            }
        }
    }
}
