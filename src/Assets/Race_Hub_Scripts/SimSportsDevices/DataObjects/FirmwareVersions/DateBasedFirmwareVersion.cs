/*
 * Holds a firmware build date parsed either from the device's date-time macro string or from an
 * online file, and ranks two such dates as an update state. Both factories return null for null
 * input. FromSTMDateTimeMacro rethrows any parse error. FromOnlineFile reports the error through
 * ErrorInformer and returns null.
 */
namespace Assets.Race_Hub_Scripts.SimSportsDevices.DataObjects.FirmwareVersions
{
    using System;
    using System.Globalization;
    using System.Linq;

    using QuavaVex.Services;
    using QuavaVex.Services.SoftwareUpdate;

    public class DateBasedFirmwareVersion
    {
        public string firmwareString;
        public string presentableString;
        public DateTime date;
        public UpdateState updateState;

        /// <summary>
        /// Classifies the receiver against compareTo: earlier is OutDated, equal is Official and
        /// later is Beta; the result is both stored in updateState and returned. A null compareTo
        /// throws.
        /// </summary>
        public UpdateState Compare(DateBasedFirmwareVersion compareTo)
        {
            var diff = this.date.CompareTo(compareTo.date);
            if (diff < 0)
            {
                this.updateState = UpdateState.OutDated;
                return UpdateState.OutDated;
            }

            if (diff == 0)
            {
                this.updateState = UpdateState.Official;
                return UpdateState.Official;
            }

            this.updateState = UpdateState.Beta;
            return UpdateState.Beta;
        }

        public static DateBasedFirmwareVersion FromSTMDateTimeMacro(string firmwareString)
        {
            if (firmwareString == null)
            {
                return null;
            }

            var version = new DateBasedFirmwareVersion { firmwareString = firmwareString };
            try
            {
                // Reads fixed character positions: month name at 0-2, day at 4-5, year at 7-10,
                // hour at 11-12, minute at 14-15 and second at 17-18. A string that is too short
                // makes Substring throw, and month 0 from an unknown name makes the constructor
                // throw; both are rethrown below.
                version.date = new DateTime(
                    Convert.ToInt32(firmwareString.Substring(7, 4)),
                    GetMonthIntFromSTMMacroString(firmwareString),
                    Convert.ToInt32(firmwareString.Substring(4, 2)),
                    Convert.ToInt32(firmwareString.Substring(11, 2)),
                    Convert.ToInt32(firmwareString.Substring(14, 2)),
                    Convert.ToInt32(firmwareString.Substring(17, 2)),
                    DateTimeKind.Utc);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }

            // No culture is passed here, so the month abbreviation follows the current culture,
            // not the invariant one used for parsing.
            version.presentableString = version.date.ToString("MMM dd yyyy HH:mm:ss");
            return version;
        }

        public static DateBasedFirmwareVersion FromOnlineFile(string fileString)
        {
            if (fileString == null)
            {
                return null;
            }

            var version = new DateBasedFirmwareVersion { firmwareString = fileString };
            try
            {
                // Parsed with invariant formatting; presentableString is not set on this path and
                // stays null.
                version.date = DateTime.Parse(fileString, DateTimeFormatInfo.InvariantInfo);
            }
            catch (Exception e)
            {
                ErrorInformer.AddErrorMessage("Error during parsing of online firmware date string: " + fileString);
                ErrorInformer.AddErrorMessage(e.Message);
                return null;
            }

            return version;
        }

        public static int GetMonthIntFromSTMMacroString(string firmwareString)
        {
            // Case-insensitive lookup of the first three characters among the invariant
            // abbreviated month names, plus one. Example: "Mar" matches index 2 and gives 3; a
            // name that is not found gives -1 + 1 = 0.
            return Array.IndexOf(CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames.Select(str => str.ToLower()).ToArray(), firmwareString.Substring(0, 3).ToLower()) + 1;
        }
    }
}
