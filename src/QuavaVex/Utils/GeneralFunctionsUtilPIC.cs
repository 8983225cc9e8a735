/*
 * Builds 64-byte command packages for general device functions such as saving settings and
 * restoring factory defaults, placing each command's bytes at the front of a zeroed buffer.
 */
namespace QuavaVex.Utils
{
    public static class GeneralFunctionsUtilPIC
    {
        /// <summary>
        /// Returns null for null or empty input; more than 64 command bytes would throw.
        /// </summary>
        private static byte[] CreateCommandPackage(params byte[] commands)
        {
            if (commands == null || commands.Length == 0)
            {
                return null;
            }

            var package = new byte[64];
            for (var i = 0; i < commands.Length; i++)
            {
                package[i] = commands[i];
            }

            return package;
        }

        public static byte[] GetPeripheralAttatchmentStateDataPacakge()
        {
            return CreateCommandPackage(new byte[] { 0x02, 0x42 });
        }

        public static byte[] SaveAnalogSettingsDataPackage()
        {
            return CreateCommandPackage(new byte[] { 0x02, 0x43, 0x01 });
        }

        public static byte[] SaveAllSettingsDataPackage()
        {
            return CreateCommandPackage(new byte[] { 0x02, 0x06 });
        }

        /// <summary>
        /// deviceDefaultType is sent unchanged as byte 2.
        /// </summary>
        public static byte[] SetFactoryDefaults(byte deviceDefaultType)
        {
            return CreateCommandPackage(new byte[] { 0x02, 0x66, deviceDefaultType });
        }
    }

}
