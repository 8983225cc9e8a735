/*
 * Represents a display device whose model and capabilities are worked out from its firmware
 * string. Construction builds an SD card service on the shared DAO and starts a background
 * initialization. That task reads the firmware string, lets CheckDeviceVersion set the name,
 * hardware and feature versions, LED and button counts and a compatibility verdict, checks for an
 * update, and hands the device to the global manager. UpdateFirmware queues one action on the DAO
 * that downloads firmware, switches to boot loader mode and launches an external updater without
 * waiting for it.
 */
using System;
using System.Threading.Tasks;
using QuavaVex.Services;
using QuavaVex.Services.SDCardServices;
using QuavaVex.Services.SoftwareUpdate;
using QuavaVex.SimSportsDevices;
using Microsoft.Win32.SafeHandles;
using Race_Hub_Scripts.SimSportsDevices.DataObjects;


namespace QuavaVex.SimSportsDevices.Devices
{
    public class RaceLCD : SimSportsDevice
    {
        private static SimDeviceType SimDeviceType => SimDeviceType.Display;

        private static SimDeviceClass SimDeviceClass => SimDeviceClass.Invicta;

        private static SimSportsDeviceIdentifier DeviceIdentifier { get; } =
            new SimSportsDeviceIdentifier(QuavaVex.SimSportsDevices.SimDeviceType.Display,
                SimDeviceClass.Invicta, SimDeviceManufacturer.Calvelin);

        /// <summary>
        /// Empty, so this list maps no USB id to this class.
        /// </summary>
        public static string[] DeviceIds => new string[] { };

        public const int NUMBER_OF_ANALOG_PINS = 8;
        /// <summary>
        /// Starts as the generic name and is overwritten by CheckDeviceVersion once the firmware
        /// string identifies the model.
        /// </summary>
        public string name = "Race LCD";
        private string firmwareString;
        private RaceLCDHardwareVersion raceLCDHardwareVersion;
        private RaceLCDFeatureVersion raceLCDFeatVersion;
        /// <summary>
        /// Both bounds are fv2_3, so only firmware at exactly that feature level counts as
        /// compatible.
        /// </summary>
        private RaceLCDFeatureVersion minFeatVersion = RaceLCDFeatureVersion.fv2_3;
        private RaceLCDFeatureVersion maxFeatVersion = RaceLCDFeatureVersion.fv2_3;
        private int externalLedCount;
        private RGBVersion rGBVersion;
        private int backLitButtonCount;
        private Compatible compatible;

        public QuavaVex.Services.SDCardServices.SDCardService sDCardService;

        public
            RaceLCD(string USBPath, SafeFileHandle writeHandle, SafeFileHandle readHandle) : base(USBPath, writeHandle,
                readHandle, 64)
        {
            sDCardService = new SDCardService(safeFileHandleDAO);
            Initialize();
        }


        /// <summary>
        /// No step inside the task is guarded. A failure in the read, the version check, the update
        /// check or the manager hand-off faults the task, is reported by the continuation, and
        /// leaves initialized false.
        /// </summary>
        protected override void Initialize()
        {
            Task.Run(() =>
            {
                initializingCurrently = true;
                firmwareString = sDCardService.GetFirmwareVersion();
                CheckDeviceVersion(firmwareString);
                firmWareUpdateState = SoftwareUpdateService.CheckFirmwareUpdate(firmwareString);

                initializingCurrently = false;
                initialized = true;
                QuavaVex.SimSportsDevices.Manager.GlobalDeviceManager.MoveFromInitializingToConnected(this);
            }).ContinueWith(task =>
            {
                // A firmware read or parse that throws is reported and ends initializing; the device
                // is not marked initialized.
                initializingCurrently = false;
                ErrorInformer.AddErrorMessage("RaceLCD.Initialize encountered an exception.\n" + task.Exception.InnerException.Message);
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        public override string GetFirmwareString() => firmwareString;

        public override string GetDeviceName() => this.name;

        public override string GetDeviceUiName() => name;

        public override SimSportsDeviceIdentifier GetDeviceIdentifier() => DeviceIdentifier;

        public override SimDeviceType GetSupportedDeviceType() => SimDeviceType.Display;

        /// <summary>
        /// The pool task only enqueues. The download, the boot loader switch and the updater launch
        /// run later as one action taken from the DAO's queue.
        /// </summary>
        public override void UpdateFirmware()
        {
            Task.Run(() =>
            {
                Action localAction = () =>
                {
                    //Get updater path.
                    String updaterPath = SoftwareUpdateService.GetInstallFolderPath() +
                                         @"Firmware Update Tools\UGTV2FirmwareUpdater.exe";

                    // Each stage writes a marker file into the download folder: the updater path,
                    // the downloaded file path, or a boot loader failure. Each attempt overwrites
                    // the previous file.
                    System.IO.File.WriteAllText(SoftwareUpdateService.GetDownloadFolder() + "fwApp.txt",
                        "fwApp:" + updaterPath);

                    if (!System.IO.File.Exists(updaterPath))
                    {
                        return;
                    }

                    String filePath = SoftwareUpdateService.DownloadLatestFirmware(SimDeviceType.Display,
                        SoftwareUpdateService.GetFirmwareType(firmwareString));

                    System.IO.File.WriteAllText(SoftwareUpdateService.GetDownloadFolder() + "filePath.txt",
                        "filePath:" + filePath);

                    // An empty path signals a failed download and ends the action before the
                    // device leaves normal mode.
                    if (filePath == "")
                    {
                        return;
                    }

                    // If the switch to boot loader mode reports failure, the updater is never
                    // started.
                    if (!sDCardService.SetBootLoaderMode())
                    {
                        System.IO.File.WriteAllText(SoftwareUpdateService.GetDownloadFolder() + "SetBootLoaderMode.txt",
                            "SetBootLoaderMode Failed");
                        return;
                    }

                    // The firmware file is passed as one quoted argument. The returned process is
                    // disposed at once without waiting, and the null-conditional covers a null
                    // result when no new process is started.
                    System.Diagnostics.Process.Start(updaterPath, "\"" + filePath + "\"")?.Dispose();
                };
                safeFileHandleDAO.queue.Enqueue(localAction);
            });
        }


        /// <summary>
        /// Reads two values derived from the firmware string: a type code and a build date. Strings
        /// without the "UGT G4" marker are treated as first-generation units with fixed counts. The
        /// others take the hardware type from the first two characters of the type code and the
        /// revision from the next two; for example, a code starting "UGrD" gives "UG" and "rD", the
        /// RGB v2 model. An unknown type or revision sets Incompatible and returns before the
        /// counts and feature version are set.
        /// </summary>
        private void CheckDeviceVersion(string firmwareString)
        {
            string firmwareType = SoftwareUpdateService.GetFirmwareType(firmwareString);

            DateTime firmwareDate = SoftwareUpdateService.GetFirmwareDate(firmwareString);

            DateTime beneFeatureDate =
                new DateTime(2019, 6, 1);

            DateTime beneRCTDate =
                new DateTime(2019, 8, 12);

            DateTime universalDate = new DateTime(2020, 1, 1);

            if (!firmwareString.Contains("UGT G4"))
            {
                name = "Race LCD v1";
                raceLCDHardwareVersion = RaceLCDHardwareVersion.RaceLCDv1;
                raceLCDFeatVersion = RaceLCDFeatureVersion.fv1_0;
                rGBVersion = RGBVersion.NonRGB;
                externalLedCount = 6;
                backLitButtonCount = 0;

                // A first-generation unit is compatible only when its build date equals this one
                // fixed date; any other date, newer or older, asks for a firmware update.
                if (firmwareDate == new DateTime(2017, 3, 18))
                {
                    compatible = Compatible.isCompatible;
                }
                else
                {
                    compatible = Compatible.NeedFirmwareUpdate;
                }
            }
            else
            {
                // Substring throws when the type code is shorter than four characters, which
                // faults the initialize task.
                string hardwareType = firmwareType.Substring(0, 2);


                string hardwareRevision = firmwareType.Substring(2, 2);

                //hardware 'type'
                if (hardwareType == "CC")
                {
                    //device naming based on hardware type
                    if (hardwareRevision == "rA")
                    {
                        name = "ObvaRo CSX 1";
                        raceLCDHardwareVersion = RaceLCDHardwareVersion.CSX1;
                    }
                    else if (hardwareRevision == "rC")
                    {
                        name = "ObvaRo CSX 2";
                        raceLCDHardwareVersion = RaceLCDHardwareVersion.CSX2;
                    }
                    else if (hardwareRevision == "rE")
                    {
                        name = "ObvaRo GT-X";
                        raceLCDHardwareVersion = RaceLCDHardwareVersion.GTX;
                    }
                    else
                    {
                        compatible = Compatible.Incompatible;
                        return;
                    }

                    externalLedCount = 0;
                    backLitButtonCount = 16;
                    rGBVersion = RGBVersion.NonRGB;
                }
                else if (hardwareType == "UG")
                {
                    if (hardwareRevision == "rB")
                    {
                        name = "Race LCD v2";
                        raceLCDHardwareVersion = RaceLCDHardwareVersion.RaceLCDv2;
                        rGBVersion = RGBVersion.NonRGB;
                    }
                    else if (hardwareRevision == "rD")
                    {
                        name = "Race LCD v2 RGB";
                        raceLCDHardwareVersion = RaceLCDHardwareVersion.RaceLCDv2RGB;
                        rGBVersion = RGBVersion.RGB1;
                    }
                    else
                    {
                        compatible = Compatible.Incompatible;
                        return;
                    }

                    externalLedCount = 6;
                    backLitButtonCount = 0;
                }
                else
                {
                    compatible = Compatible.Incompatible;
                    return;
                }


                //device/bene release
                if (firmwareDate > universalDate)
                {
                    raceLCDFeatVersion = RaceLCDFeatureVersion.fv2_3; //post universal release
                }
                else if (firmwareDate == universalDate)
                {
                    raceLCDFeatVersion = RaceLCDFeatureVersion.fv2_3; //on universal release
                }
                else if (firmwareDate >= beneRCTDate)
                {
                    raceLCDFeatVersion = RaceLCDFeatureVersion.fv2_2; //post bene RCT
                }
                else if (firmwareDate >= beneFeatureDate)
                {
                    raceLCDFeatVersion = RaceLCDFeatureVersion.fv2_1; //post bene feature/pre bene RCT
                }
                else
                {
                    raceLCDFeatVersion = RaceLCDFeatureVersion.fv2_0; //pre bene feature
                }

                //compatibility check dependent on above code
                if (raceLCDFeatVersion < minFeatVersion)
                {
                    compatible = Compatible.NeedFirmwareUpdate;
                }
                else if (raceLCDFeatVersion > maxFeatVersion)
                {
                    compatible = Compatible.NeedSoftwareUpdate;
                }
                else
                {
                    compatible = Compatible.isCompatible;
                }
            }
        }
    }
}
