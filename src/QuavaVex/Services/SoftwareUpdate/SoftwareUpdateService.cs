/*
 * Fetches version and date texts and firmware files over HTTP through one shared HttpClient with a
 * ten second timeout, blocking on each request with .Result; DeviceStartup runs the app check
 * inside Task.Run, keeping it off the main thread. The app check leaves its outcome in the static
 * onlineVersion and softwareUpdateState. The firmware checks split a firmware string into its type
 * and date and compare that date with the server's date for the type. Failures are reported to
 * ErrorInformer and come back as a value, Unknown or "", instead of an exception.
 */
namespace QuavaVex.Services.SoftwareUpdate
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Net.Http;

    using Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.FirmwareVersions;
    using QuavaVex.SimSportsDevices;

    /// <summary>
    /// Checks the app and device firmware against the update server at updateServerURL, and
    /// downloads firmware from it. The server's files are laid out as the README says.
    /// </summary>
    public static class SoftwareUpdateService
    {
        public static string updateServerURL = "http://127.0.0.1:8000/";
        /// <summary>
        /// Lies under the system temp folder and is created only when GetDownloadFolder is called.
        /// </summary>
        public static string downloadFolder = Path.Combine(Path.GetTempPath(), "SimDeviceDownloads");
        /// <summary>
        /// Stays Unknown until a check succeeds; a failed check leaves the last value as it was.
        /// </summary>
        public static UpdateState softwareUpdateState = UpdateState.Unknown;
        public static Version onlineVersion;

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// Compares the major and minor version of this build with version.txt on the server.
        /// </summary>
        public static void CheckSoftwareUpdate()
        {
            try
            {
                // Version.Parse throws on text that isn't a version, and HTTP errors arrive
                // wrapped by .Result; both end in the catch below.
                onlineVersion = Version.Parse(client.GetStringAsync(updateServerURL + "version.txt").Result.Trim());
                var appVersion = typeof(SoftwareUpdateService).Assembly.GetName().Version;
                // Only major and minor count: against an online 2.3, an app of 2.3.7 is Official,
                // 2.4 is Beta and 2.2 is OutDated.
                var diff = new Version(appVersion.Major, appVersion.Minor).CompareTo(new Version(onlineVersion.Major, onlineVersion.Minor));
                softwareUpdateState = diff < 0 ? UpdateState.OutDated : diff == 0 ? UpdateState.Official : UpdateState.Beta;
            }
            catch (Exception e)
            {
                ErrorInformer.AddErrorMessage("Software update check failed: " + e.Message);
            }
        }

        public static UpdateState CheckFirmwareVersionSTM(DateBasedFirmwareVersion firmwareVersion)
        {
            return CompareWithOnline(firmwareVersion, "STM");
        }

        public static UpdateState CheckFirmwareUpdate(string firmwareString)
        {
            var version = new DateBasedFirmwareVersion { firmwareString = firmwareString, date = GetFirmwareDate(firmwareString) };
            return CompareWithOnline(version, GetFirmwareType(firmwareString));
        }

        /// <summary>
        /// A firmware string is "TYPE yyyy-MM-dd", and the newer displays add " UGT G4".
        /// </summary>
        public static string GetFirmwareType(string firmwareString)
        {
            // A string with no space is all type; an empty string gives the type "".
            return firmwareString.Split(' ')[0];
        }

        /// <summary>
        /// DateTime.MinValue when the string holds no date.
        /// </summary>
        public static DateTime GetFirmwareDate(string firmwareString)
        {
            var parts = firmwareString.Split(' ');
            // On a failed parse TryParseExact leaves date at DateTime.MinValue; parts after the
            // second, such as " UGT G4", are never read.
            DateTime.TryParseExact(parts.Length > 1 ? parts[1] : "", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date);
            return date;
        }

        public static string GetInstallFolderPath() => AppContext.BaseDirectory;

        public static string GetDownloadFolder()
        {
            Directory.CreateDirectory(downloadFolder);
            // Trimming and then adding one separator gives exactly one at the end, so a file name
            // can be appended straight on.
            return Path.TrimEndingDirectorySeparator(downloadFolder) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Returns the downloaded file's path, or "" when the download failed.
        /// </summary>
        public static string DownloadLatestFirmware(SimDeviceType type, string firmwareType)
        {
            // The server path uses only firmwareType; the device type names just the local file,
            // so Pedal with type X is saved as Pedal_X.bin.
            return Download(firmwareType, type + "_" + firmwareType + ".bin");
        }

        public static bool DownloadLatestFirmwareSTM(SimDeviceType type)
        {
            return Download("STM", type + "_STM.bin") != "";
        }

        private static string Download(string firmwareType, string fileName)
        {
            try
            {
                var path = GetDownloadFolder() + fileName;
                // An earlier download with the same file name is overwritten.
                File.WriteAllBytes(path, client.GetByteArrayAsync(updateServerURL + "firmware/" + firmwareType + "/firmware.bin").Result);
                return path;
            }
            catch (Exception e)
            {
                ErrorInformer.AddErrorMessage("Firmware download failed: " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// Unknown when the online date can't be had.
        /// </summary>
        private static UpdateState CompareWithOnline(DateBasedFirmwareVersion firmwareVersion, string firmwareType)
        {
            string onlineDate;
            try
            {
                onlineDate = client.GetStringAsync(updateServerURL + "firmware/" + firmwareType + "/date.txt").Result.Trim();
            }
            catch (Exception e)
            {
                ErrorInformer.AddErrorMessage("Firmware update check failed: " + e.Message);
                return UpdateState.Unknown;
            }

            var online = DateBasedFirmwareVersion.FromOnlineFile(onlineDate);
            // A null from FromOnlineFile counts as Unknown, the same as a failed fetch.
            return online == null ? UpdateState.Unknown : firmwareVersion.Compare(online);
        }
    }
}
