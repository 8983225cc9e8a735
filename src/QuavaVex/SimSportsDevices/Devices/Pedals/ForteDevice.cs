/*
 * Models HID pedal sets. An abstract base builds the analog, LED and general-function services
 * over one shared file-handle DAO. It then starts a background initialization that reads the
 * firmware, picks the processor type, checks for updates, and pulls peripheral state,
 * calibrations, deadzones, response curves and colour before handing the device to the global
 * manager. The concrete subclasses supply names, identifiers, USB id lists and brake overrides,
 * which GetCalibrationMinRange and GetCalibrationPadding expose per pin. Firmware updates run on a
 * pool thread: download, switch to boot loader mode, then run an external flash batch and wait for
 * it.
 */
using QuavaVex.Services;
using QuavaVex.Services.DAO;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.SimSportsDevices;
using QuavaVex.SimSportsDevices.Manager;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using Race_Hub_Scripts.SimSportsDevices.DataObjects;

namespace QuavaVex.SimSportsDevices.Devices.Pedals
{
    /// <summary>
    /// Subclasses override only the virtual sensor and calibration values; initialization, events
    /// and firmware update all live here.
    /// </summary>
    public abstract class SimSportsPedal : SimSportsDevice
    {
        /// <summary>
        /// Raw version text from the device, set once the background firmware read returns; until
        /// then GetFirmwareString returns it unset.
        /// </summary>
        protected string firmwareString;
        /// <summary>
        /// Parsed only on the STM path, so a PIC device never assigns it.
        /// </summary>
        public Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.FirmwareVersions.DateBasedFirmwareVersion
            firmwareVersion;

        //HID Information
        protected Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.PedalInputHolder[] latestInput;
        /// <summary>
        /// Three pins, matching the Throttle, Brake and Clutch cases below; it sizes latestInput
        /// and bounds the per-pin loop in Initialize.
        /// </summary>
        public int NUMBER_OF_ANALOG_PINS => 3;

        public List<byte> flashContents;

        //Pedal Settings
        public QuavaVex.SimSportsDevices.DataObjects.AnalogSettings analogSettings;

        public Assets.Race_Hub_Scripts.Services.Analog.PedalAnalogService analogService;

        public LEDService LedService;

        public GeneralFunctionsServicePIC generalFunctionsService;

        protected bool clutchConnected;

        public new event EventHandler<DevicePropertyEventArgs> propertyChangedEvent;

        /// <summary>
        /// Raises a ClutchConnection event, carrying the clutch pin index and the new state, only
        /// when the value actually changes, so repeated reports of the same state stay silent.
        /// </summary>
        public bool ClutchConnected
        {
            get => clutchConnected;
            set {
                if (clutchConnected != value)
                {
                    clutchConnected = value;
                    OnPropertyChangedEvent(new DevicePropertyEventArgs(DevicePropertyEventType.ClutchConnection,
                        (int) PedalPin.Clutch, clutchConnected));
                }
            }
        }

        protected ProcessorType _processorType;

        public ProcessorType ProcessorType => _processorType;

        /// <summary>
        /// Default fractional output bounds; SimSportsPedalForte overrides the brake minimum to 0,
        /// and the other models keep these.
        /// </summary>
        public virtual float HallSensorMaxOutput => 0.78f;

        public virtual float HallSensorMinOutput => 0.5f;

        public virtual float BrakeSensorMaxOutput => 0.909f;

        public virtual float BrakeSensorMinOutput => 0.0909f;

        public virtual float BrakeSensorUnitMax => 100;

        //CalibrationValue and related settings.
        protected virtual int ThrottleCalibrationRangeMin => 200;

        /// <summary>
        /// Default brake minimum range of 2500, read through GetCalibrationMinRange;
        /// SimSportsPedalForte raises it to 3250.
        /// </summary>
        protected virtual int BrakeCalibrationRangeMin => 2500;

        protected virtual int ClutchCalibrationRangeMin => 200;

        protected virtual int ThrottleCalibrationPadding => 65; //0% area after 0
        /// <summary>
        /// Brake padding defaults to 65; SimSportsPedalForte uses 70 and SimSportsPedalInvicta uses
        /// 530.
        /// </summary>
        protected virtual int BrakeCalibrationPadding => 65;
        protected virtual int ClutchCalibrationPadding => 65; //0% area after 0

        public QuavaVex.SimSportsDevices.DataObjects.AnalogSettings AnalogSettings => analogSettings;

        /// <summary>
        /// The services are built before Initialize is started because the background task uses
        /// analogService and LedService straight away. Initialize starts from this base
        /// constructor, so it can run before a derived constructor body; the derived overrides
        /// return constants, so the values they supply are already valid.
        /// </summary>
        protected
            SimSportsPedal(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle, uint bufferSize = 64)
            : base(USBPath,
                writeHandle, readHandle, bufferSize)
        {
            // Defaults to PIC; Initialize sets STM when the device reports type 1.
            _processorType = ProcessorType.PIC;

            analogSettings = new QuavaVex.SimSportsDevices.DataObjects.AnalogSettings(
                NUMBER_OF_ANALOG_PINS,
                this);
            // The analog, LED and general-function services all receive the same DAO instance, so
            // they share one handle pair.
            analogService =
                new Assets.Race_Hub_Scripts.Services.Analog.PedalAnalogService(safeFileHandleDAO, AnalogSettings, this);
            LedService = new LEDService(safeFileHandleDAO, this);
            generalFunctionsService = new GeneralFunctionsServicePIC(safeFileHandleDAO);


            // Sized to the pin count at first; SetAnalogInputs later replaces the reference with
            // the caller's array, so its length becomes whatever the caller passes.
            latestInput = new Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.PedalInputHolder[NUMBER_OF_ANALOG_PINS];
            flashContents = new List<byte>();
            Initialize();
        }

        /// <summary>
        /// Maps a pin to its per-model minimum calibration range. For example, Brake gives 3250 on
        /// SimSportsPedalForte and the default 2500 on both Invicta classes. Any value other than
        /// the three pins throws ArgumentOutOfRangeException.
        /// </summary>
        public int GetCalibrationMinRange(PedalPin pin)
        {
            switch (pin)
            {
                case PedalPin.Throttle:
                    return ThrottleCalibrationRangeMin;
                case PedalPin.Brake:
                    return BrakeCalibrationRangeMin;
                case PedalPin.Clutch:
                    return ClutchCalibrationRangeMin;
                default:
                    throw new ArgumentOutOfRangeException(nameof(pin), pin, null);
            }
        }

        /// <summary>
        /// Same mapping for padding: Brake gives 70 on Forte, 530 on both Invicta classes and 65 on
        /// the base, while throttle and clutch stay at 65 on every model. Other pin values throw.
        /// </summary>
        public int GetCalibrationPadding(PedalPin pin)
        {
            switch (pin)
            {
                case PedalPin.Throttle:
                    return ThrottleCalibrationPadding;
                case PedalPin.Brake:
                    return BrakeCalibrationPadding;
                case PedalPin.Clutch:
                    return ClutchCalibrationPadding;
                default:
                    throw new ArgumentOutOfRangeException(nameof(pin), pin, null);
            }
        }

        /// <summary>
        /// Runs entirely on a pool thread so the constructor returns at once. initializingCurrently
        /// stays true while the reads are in flight, and initialized turns true only after the DAO
        /// has drained.
        /// </summary>
        protected override void Initialize()
        {
            Task.Run(
                () =>
                {
                    initializingCurrently = true;
                    (string, byte) fwResult = analogService.GetFirmwareVersion();
                    string fwString = fwResult.Item1;
                    // analogService keeps its own processorType, so it must be switched together
                    // with this object's field or it would keep talking PIC to an STM device.
                    if (fwResult.Item2 == 1)
                    {
                        _processorType = ProcessorType.STM;
                        analogService.processorType = this.ProcessorType;
                    }

                    firmwareString = fwString;


                    // STM firmware text is parsed into a date-based version before the update
                    // check, while PIC firmware goes to the string-based check. Only the STM path
                    // queues an update notice, and that notice depends on the parsed version's own
                    // updateState.
                    if (_processorType == ProcessorType.STM)
                    {
                        firmwareVersion =
                            Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.FirmwareVersions.DateBasedFirmwareVersion
                                .FromSTMDateTimeMacro(fwString);
                        this.firmWareUpdateState =
                            SoftwareUpdateService.CheckFirmwareVersionSTM(firmwareVersion);
                        if (firmwareVersion.updateState == UpdateState.OutDated)
                        {
                            DialogBoxHandler.notificationQueue.Enqueue(
                                ("New update available for " + GetDeviceName(), 5f));
                        }
                    }
                    else
                    {
                        this.firmWareUpdateState = SoftwareUpdateService.CheckFirmwareUpdate(firmwareString);
                    }



                    analogService.GetPeripheralConnectionState();

                    for (int i = 0; i < NUMBER_OF_ANALOG_PINS; i++)
                    {
                        analogService.GetCalibrationsAndDeadzones(i, true);
                        analogService.GetResponseCurve(i, true);
                    }

                    LedService.GetRGB();

                    // Polls every millisecond until the DAO queue is empty and its tasks are done,
                    // so the peripheral, calibration, curve and RGB requests above finish before
                    // initialized turns true. A DAO that never drains keeps this thread spinning.
                    while (!safeFileHandleDAO.IsQueueEmptyAndTasksDone())
                        Thread.Sleep(1);

                    initializingCurrently = false;
                    initialized = true;

                    // The manager hand-off is the only guarded step. Its failure is logged and the
                    // device disposed, and because the exception is caught here, the faulted
                    // continuation below does not run for it.
                    try
                    {
                        GlobalDeviceManager.MoveFromInitializingToConnected(this);
                    }
                    catch (Exception e)
                    {
                        ErrorInformer.AddErrorMessage("SimSportsPedal.Initialize encountered an exception.. Disposing object.\n"+e.Message);
                        this.Dispose();
                    }
                }).ContinueWith(task =>
                {
                    // A firmware read or parse that throws is reported and ends initializing; the device
                    // is not marked initialized.
                    initializingCurrently = false;
                    ErrorInformer.AddErrorMessage("SimSportsPedal.Initialize encountered an exception.\n" + task.Exception.InnerException.Message);
                }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Public way to re-run initialization. It logs an error each time because the constructor
        /// is the expected caller, then starts a new background run.
        /// </summary>
        public void RunInitialize()
        {
            ErrorInformer.AddErrorMessage("Initialize called on " + GetDeviceName() +
                                                 " from outside of constructor!");
            this.Initialize();
        }

        //Sets analog inputs according to normalised values between 0-1.

        public void SetAnalogInputs(Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.PedalInputHolder[] inputHolders)
        {
            // Keeps the caller's array by reference and raises one AnalogInput event with pin
            // index -1 and the whole array as payload.
            latestInput = inputHolders;
            OnPropertyChangedEvent(new
                DevicePropertyEventArgs (
                DevicePropertyEventType.AnalogInput, -1, latestInput));
        }

        public override string GetFirmwareString() => firmwareString;

        public override SimDeviceType GetSupportedDeviceType() => SimSportsDevice.SimDeviceType;

        /// <summary>
        /// Every event goes to the debug handler first, then to this class's own event. The handler
        /// is copied to a local so an unsubscribe between the null check and Invoke cannot cause a
        /// null call.
        /// </summary>
        public override void OnPropertyChangedEvent(DevicePropertyEventArgs e)
        {
            EventHandler<DevicePropertyEventArgs> updatedHandler = propertyChangedEvent;
            PedalDebugHandler.DecipherEvent(e);

            updatedHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Sends boot loader mode to this pedal, then runs the STM flash batch file and waits for it
        /// to finish.
        /// </summary>
        public override void UpdateFirmware()
        {
            // A failed download ends the task before the device is touched or any notice is
            // queued.
            Task.Run(
                () =>
                {
                    if (!SoftwareUpdateService.DownloadLatestFirmwareSTM(this.GetDeviceIdentifier().deviceType))
                    {
                        return;
                    }

                    DialogBoxHandler.notificationQueue.Enqueue(("Attempting update of " + GetDeviceName(), 0f)); 
                    // The device is put into boot loader mode before the tool files are checked.
                    analogService.SetBootLoaderMode();

                    string toolPath = SoftwareUpdateService.GetInstallFolderPath() + @"Firmware Update Tools\STM\";



                    #region flash tool run test

                    // Both the wrapper executable and the batch file must exist in the tool
                    // folder; otherwise the task ends here without a notice.
                    if (!System.IO.File.Exists(toolPath + "SilentCMD.exe") ||
                        !System.IO.File.Exists(toolPath + "Invicta_DFU.bat"))
                    {
                        return;
                    }

                    using Process runTime = new Process();
                    runTime.StartInfo.CreateNoWindow = true;
                    // The working directory is the tool folder, and both paths in the arguments
                    // are quoted so an install path with spaces survives. The log file is written
                    // into the same folder.
                    runTime.StartInfo.WorkingDirectory = toolPath;
                    runTime.StartInfo.FileName = "SilentCMD.exe";
                    runTime.StartInfo.Arguments = "\"" + toolPath + "Invicta_DFU.bat\" /LOG+:\"" + toolPath + "Log.txt\"";
                    runTime.Start();

                    DialogBoxHandler.notificationQueue.Enqueue(("Initializing update of " + GetDeviceName(), 7f));
                    // Blocks this pool thread until the flash batch exits; the completion notice
                    // follows without checking the exit code.
                    runTime.WaitForExit();
                    DialogBoxHandler.notificationQueue.Enqueue(("Completed update of " + GetDeviceName(), 0f));
                    #endregion
                });
        }
    }

    /// <summary>
    /// Overrides only brake values: zero minimum output, a 3250 minimum calibration range and 70
    /// padding. Throttle and clutch keep the base values.
    /// </summary>
    public class SimSportsPedalForte : SimSportsPedal
    {
        private static string Name => "Forte Pedals";
        
        private static string UiName => Name;
        
        /// <summary>
        /// Type and class are read from DeviceIdentifier on each call, so they always agree with
        /// it.
        /// </summary>
        private static SimDeviceType SimDeviceType => DeviceIdentifier.deviceType;
        
        private static SimDeviceClass SimDeviceClass => DeviceIdentifier.deviceClass;

        /// <summary>
        /// Builds a new array on each read, holding the single USB id string for this model.
        /// </summary>
        public static string[] DeviceIds => new string[] { "vid_2433&pid_f101&rev_0200&col02" };

        public override float BrakeSensorMaxOutput => 0.909f;

        public override float BrakeSensorMinOutput => 0;

        public override float BrakeSensorUnitMax => 100;

        protected override int BrakeCalibrationRangeMin => 3250;

        protected override int BrakeCalibrationPadding => 70;

        public
            SimSportsPedalForte(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle) : base(USBPath,
                writeHandle, readHandle)
        {
        }

        public override SimDeviceType GetSupportedDeviceType() => SimDeviceType;

        public override string GetDeviceName() => Name;
        
        public override string GetDeviceUiName() => UiName;

        public override SimSportsDeviceIdentifier GetDeviceIdentifier() => DeviceIdentifier;
        
        /// <summary>
        /// Public, unlike the identifier in the Invicta classes, so other code can read it as
        /// SimSportsPedalForte.DeviceIdentifier.
        /// </summary>
        public static SimSportsDeviceIdentifier DeviceIdentifier { get; } = new SimSportsDeviceIdentifier(SimDeviceType.Pedal, SimDeviceClass.Forte, SimDeviceManufacturer.Calvelin);
    }

    /// <summary>
    /// Differs from the base only in brake padding, which is 530; every sensor bound and range
    /// minimum keeps its default.
    /// </summary>
    public class SimSportsPedalInvicta : SimSportsPedal
    {
        private static string Name => "Invicta Pedals";
        private static string UiName => Name;

        private static SimDeviceType SimDeviceType => DeviceIdentifier.deviceType;
        
        private static SimDeviceClass SimDeviceClass => DeviceIdentifier.deviceClass;

        /// <summary>
        /// Two id strings that differ only in the rev field, so both revisions map to this class.
        /// </summary>
        public static string[] DeviceIds => new string[]
            { "vid_2433&pid_f100&rev_0002&col02", "vid_2433&pid_f100&rev_0200&col02" };
        
        protected override int BrakeCalibrationPadding => 530;
        
        public
            SimSportsPedalInvicta(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle) : base(USBPath,
                writeHandle, readHandle)
        {
        }
        
        public override SimDeviceType GetSupportedDeviceType() => SimDeviceType;
        
        public override string GetDeviceName() => Name;
        
        public override string GetDeviceUiName() => UiName;

        public override SimSportsDeviceIdentifier GetDeviceIdentifier() => DeviceIdentifier;
        
        private static SimSportsDeviceIdentifier DeviceIdentifier { get; } = new SimSportsDeviceIdentifier(SimDeviceType.Pedal, SimDeviceClass.Invicta, SimDeviceManufacturer.Calvelin);
    }

    /// <summary>
    /// Same behaviour as Invicta, with its own names and USB id, and Tellaza as manufacturer in
    /// its identifier.
    /// </summary>
    public class SimSportsPedalTellazaInvicta : SimSportsPedalInvicta
    {
        /// <summary>
        /// These names hide the parent's private ones, and the overrides below return them, so this
        /// device reports its own name and UI name.
        /// </summary>
        private static string Name => "Huayra R Sim Racing Pedals";
        private static string UiName => "Sim Racing Pedals";
        
        private static SimDeviceType SimDeviceType => DeviceIdentifier.deviceType;
        private static SimDeviceClass SimDeviceClass => DeviceIdentifier.deviceClass;

        public static string[] DeviceIds => new string[]
            { "vid_2433&pid_f102&rev_0200&col02" };
        
        public
            SimSportsPedalTellazaInvicta(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle) : base(USBPath,
                writeHandle, readHandle)
        {
        }
        
        public override SimDeviceType GetSupportedDeviceType() => SimDeviceType;
        
        public override string GetDeviceName() => Name;
        public override string GetDeviceUiName() => UiName;
        

        public override SimSportsDeviceIdentifier GetDeviceIdentifier() => DeviceIdentifier;
        /// <summary>
        /// Same device type and device class as SimSportsPedalInvicta and differs only in
        /// manufacturer, so checks on type or class treat the two alike.
        /// </summary>
        private static SimSportsDeviceIdentifier DeviceIdentifier { get; } = new SimSportsDeviceIdentifier(SimDeviceType.Pedal, SimDeviceClass.Invicta, SimDeviceManufacturer.Tellaza);
    }
}
