/*
 * Builds 64-byte command packages for the LED color and brightness commands, with the command
 * bytes at the front of a zeroed buffer.
 */
namespace QuavaVex.Utils
{
    public static class LEDUtilPIC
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

        private static byte[] Convert16BitToBytes(System.UInt16 value)
        {
            return new byte[] { (byte)(value >> 8), (byte)(value & 0xff) };
        }

        public static byte[] CreateSetRGBDataPackage(System.Drawing.Color color)
        {
            // The color's R, G and B values fill bytes 3 to 5 in that order; its alpha is not
            // sent.
            return CreateCommandPackage(new byte[] { 2, 0x12, 5,  color.R, color.G, color.B });
        }

        public static byte[] CreateGetRGBBrightnessDataPackage()
        {
            return CreateCommandPackage(new byte[] { 2, 0x13, 6, 5});
        }

    }
}
