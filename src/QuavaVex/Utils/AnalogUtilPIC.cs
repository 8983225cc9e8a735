/*
 * Builds 64-byte command packages for the analog, calibration, deadzone, response-curve and
 * firmware commands of a PIC-based pedal controller. Each public method lists its command bytes
 * and passes them to CreateCommandPackage, which copies them to the front of a zeroed buffer.
 * CreateCommandPackage returns null instead when the pin number is below the allowed base. Methods
 * named Get put 0x31 in byte 1 and methods named Set put 0x30, and 16-bit values are written high
 * byte first through Convert16BitToBytes.
 */
namespace QuavaVex.Utils
{
    using Microsoft.Win32.SafeHandles;
    using QuavaVex.Services.DAO;
    using System;
    using QuavaVex.Services;

    public static class AnalogUtilPIC
    {
        // PedalPIC analog and deadzone commands
        private static int ONE_INDEXED = 1;

        /// <summary>
        /// Lowest accepted pin for every other command; only negative pins are rejected.
        /// </summary>
        private static int ZERO_INDEXED = 0;

        /// <summary>
        /// Returns null when pinNum is below indexing or there are no command bytes; unused bytes
        /// stay zero, and more than 64 command bytes would throw.
        /// </summary>
        private static byte[] CreateCommandPackage(int indexing, int pinNum, params byte[] commands)
        {
            if (pinNum < indexing || commands == null || commands.Length == 0)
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
            // Example: 1000 is 0x03E8, which gives { 0x03, 0xE8 }.
            return new byte[] { (byte)(value >> 8), (byte)(value & 0xff) };
        }

        public static byte[] CreateGetAnalogmodeDataPackage(int pinNum)
        {
            // The pin is cast to byte, so only its low 8 bits are sent even though larger pins
            // pass the range check.
            return CreateCommandPackage(ONE_INDEXED, pinNum, new byte[] { 0x02, 0x31, 0x06, (byte)pinNum });
        }

        public static byte[] CreateSetAnalogDataPackage(int pinNum, int mode)
        {
            return CreateCommandPackage(ONE_INDEXED, pinNum, new byte[] { 0x02, 0x30, 0x06, (byte)pinNum, (byte)mode });
        }

        public static byte[] CreateGetAnalogInputsDataPackage()
        {
            // Pin 0 is passed only to satisfy the check, which always succeeds here.
            return CreateCommandPackage(ZERO_INDEXED, 0, new byte[] { 0x02, 0x31, 0x10, 0x03 });
        }

        public static byte[] CreateGetCalibrationMaxDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[] { 0x02, 0x31, 0x03, (byte)pinNum });
        }
        
        public static byte[] CreateGetCalibrationMinDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[] { 0x02, 0x31, 0x04, (byte)pinNum });
        }

        public static byte[] CreateGetDeadzoneMaxDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[] { 0x02, 0x31, 0x0B, (byte)pinNum });
        }
        
        public static byte[] CreateGetDeadzoneMinDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[] { 0x02, 0x31, 0x0C, (byte)pinNum });
        }

        public static byte[] CreateGetCalibrationsAndDeadzonesDataPackage(int pinNum)
        {
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[] { 0x02, 0x31, 0x0D, (byte)pinNum });
        }

        /// <summary>
        /// Bytes 4 and 5 carry the value, high byte first.
        /// </summary>
        public static byte[] CreateSetCalibrationMaxDataPackage(int pinNum, System.UInt16 value)
        {
            var valueBytes = Convert16BitToBytes(value);
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[] { 0x02, 0x30, 0x03, (byte)pinNum, valueBytes[0], valueBytes[1] });
        }

        public static byte[] CreateSetCalibrationMinDataPackage(int pinNum, System.UInt16 value)
        {
            var valueBytes = Convert16BitToBytes(value);
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[] { 0x02, 0x30, 0x04, (byte)pinNum, valueBytes[0], valueBytes[1] });
        }

        public static byte[] CreateSetDeadzoneMaxDataPackage(int pinNum, System.UInt16 value)
        {
            var valueBytes = Convert16BitToBytes(value);
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[] { 0x02, 0x30, 0x0B, (byte)pinNum, valueBytes[0], valueBytes[1] });
        }

        public static byte[] CreateSetDeadzoneMinDataPackage(int pinNum, System.UInt16 value)
        {
            var valueBytes = Convert16BitToBytes(value);
            return CreateCommandPackage(ZERO_INDEXED, pinNum, new byte[] { 0x02, 0x30, 0x0C, (byte)pinNum, valueBytes[0], valueBytes[1] });
        }

        /// <summary>
        /// Bytes 4 to 11 hold calibration max, calibration min, deadzone max and deadzone min as
        /// big-endian pairs in that order, and byte 12 holds 1 or 0 for the response-curve flag.
        /// </summary>
        public static byte[] CreateSetCalibrationsAndDeadzonesDataPackage(int pinNum, System.UInt16 calibrationMax, System.UInt16 calibrationMin, System.UInt16 deadzoneMax, System.UInt16 deadzoneMin, bool responseCurveActive)
        {
            var calibrationMaxBytes = Convert16BitToBytes(calibrationMax);
            var calibrationMinBytes = Convert16BitToBytes(calibrationMin);
            var deadzoneMaxBytes = Convert16BitToBytes(deadzoneMax);
            var deadzoneMinBytes = Convert16BitToBytes(deadzoneMin);
            return CreateCommandPackage(
                ZERO_INDEXED,
                pinNum,
                new byte[] { 
                0x02, 0x30, 
                0x0D,
                (byte)pinNum,
                calibrationMaxBytes[0], calibrationMaxBytes[1],
                calibrationMinBytes[0], calibrationMinBytes[1],
                deadzoneMaxBytes[0], deadzoneMaxBytes[1],
                deadzoneMinBytes[0], deadzoneMinBytes[1],
                Convert.ToByte(responseCurveActive)
                });
        }

        /// <summary>
        /// Clamps output to 0..100; input is forced to 0 at curve index 0 and to 100 at index 5,
        /// then clamped to 0..100. Example: index 5, input 40 and output 130 send input 100 and
        /// output 100. The curve index itself is not range-checked.
        /// </summary>
        public static byte[] CreateSetResponseCurveValueDataPackage(int pinNum, int valueCurveIndex, int valueOutput, int valueInput)
        {
            if (valueOutput < 0)
            {
                valueOutput = 0;
            }
            else if (valueOutput > 100)
            {
                valueOutput = 100;
            }

            if (valueCurveIndex == 0)
            {
                valueInput = 0;
            }
            else if (valueCurveIndex == 5)
            {
                valueInput = 100;
            }

            if (valueInput < 0)
            {
                valueInput = 0;
            }
            else if (valueInput > 100)
            {
                valueInput = 100;
            }
            
            return CreateCommandPackage(
                ZERO_INDEXED,
                pinNum,
                new byte[] { 
                    0x02,
                    0x30,
                    0x0F,
                    (byte)pinNum,
                    (byte)valueCurveIndex,
                    (byte)valueOutput,
                    (byte)valueInput
                });
        }

        public static byte[] CreateGetResponseCurveValuesDataPackage(int pinNum)
        {
            return CreateCommandPackage(
                ZERO_INDEXED,
                pinNum,
                new byte[] { 
                    0x02, 0x31,
                    0x0F,
                    (byte)pinNum
                });
        }

        /// <summary>
        /// Convert.ToByte turns true into 1 and false into 0.
        /// </summary>
        public static byte[] CreateSetResponseCurveActiveStateDataPackage(int pinNum, bool active)
        {
            return CreateCommandPackage(
                ZERO_INDEXED,
                pinNum,
                new byte[] { 
                0x02, 0x30, 
                0x0E,
                (byte)pinNum,
                Convert.ToByte(active)});
        }

        public static byte[] CreateGetResponseCurveActiveStateDataPackage(int pinNum)
        {
            return CreateCommandPackage(
                ZERO_INDEXED,
                pinNum,
                new byte[] { 0x02, 0x31, 0x0E, (byte)pinNum });
        }

        /// <summary>
        /// The sensitivity byte is sent unchanged; with pin 0 the package is never null.
        /// </summary>
        public static byte[] CreateSetAnalogSensitivityDataPackage(byte sensitivity)
        {
            return CreateCommandPackage(ZERO_INDEXED, 0, new byte[] { 0x02, 0x30, 0x01, sensitivity });
        }

        public static byte[] CreateGetFirmwareVersionDataPackage()
        {
            return CreateCommandPackage(ZERO_INDEXED, 0, new byte[] { 0x02, 0x31, 0x11 });
        }

        public static byte[] CreateSetBootLoaderModeDataPackage()
        {
            return CreateCommandPackage(ZERO_INDEXED, 0, new byte[] { 0x02, 0x30, 0x12 });
        }

        public static byte[] CreateGetPeripheralConnectionStateDataPackage()
        {
            // Same two command bytes as
            // GeneralFunctionsUtilPIC.GetPeripheralAttatchmentStateDataPacakge.
            return CreateCommandPackage(ZERO_INDEXED, 0, new byte[] { 0x02, 0x42 });
        }
    }
}
