/*
 * Provides two-dimensional array helpers, a ForEach extension for sequences, and a check that a
 * device reply matches the pattern expected for a given outgoing buffer.
 * CheckHardIdReturnDataForMatch gets that pattern from ConvertToHardIdReturnPattern, which reads
 * the shared hardID table, and compares it byte by byte with the reply.
 */
using System;
namespace QuavaVex.Utils
{
    using System.Collections.Generic;
    using System.Linq;

    using QuavaVex.SimSportsDevices.Devices;

    public static class ArrayUtil
    {
        /// <summary>
        /// Takes the given second index across every row; an index out of range throws.
        /// </summary>
        public static T[] GetColumn<T>(T[,] TwoDArray, int columnNumber)
        {
            return Enumerable.Range(0, TwoDArray.GetLength(0))
                .Select(x => TwoDArray[x, columnNumber])
                .ToArray();
        }

        /// <summary>
        /// Takes the given first index across every column.
        /// </summary>
        public static T[] GetRow<T>(T[,] TwoDArray, int rowNumber)
        {
            return Enumerable.Range(0, TwoDArray.GetLength(1))
                .Select(x => TwoDArray[rowNumber, x])
                .ToArray();
        }

        // Higher dimension would be difficult, but extendable
        public static bool SequenceEquals<T>(T[,] a, T[,] b)
        {
            // A T[,] always has rank 2, so the result turns on the two lengths and the row-major
            // flattening produced by Cast. A null argument throws.
            return a.Rank == b.Rank &&
                   Enumerable.Range(0, a.Rank).All(d => a.GetLength(d) == b.GetLength(d)) &&
                   a.Cast<T>().SequenceEqual(b.Cast<T>());
        }
        public static bool CheckHardIdReturnDataForMatch(byte[] outBuffer, byte[] inBuffer)
        {
            if (outBuffer == null || inBuffer == null)
            {
                return false;
            }
            // A 63-byte buffer passes this check, but the converter needs 64 and returns null for
            // it, so the result is still false.
            if (outBuffer.Length < 63)
            {
                return false;
            }
            var pattern = ConvertToHardIdReturnPattern(outBuffer);
            if (pattern == null)
            {
                return false;
            }
            // The pattern is 65 bytes long, so inBuffer needs at least 65 bytes or the loop
            // throws; the last pattern byte is never set, so inBuffer[64] must be 0.
            for (var i = 0; i < pattern.Length; i++)
            {
                if(pattern[i] != inBuffer[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shared table read by ConvertToHardIdReturnPattern, indexed by byte 4 of the outgoing
        /// buffer.
        /// </summary>
        public static byte[] hardID = new byte[60];
        /// <summary>
        /// Not an iterator, so the action runs on every item during the call; the same sequence is
        /// returned and is enumerated again if the caller uses it.
        /// </summary>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
        {
            foreach (T item in enumeration)
            {
                action(item);
            }
            return enumeration;
        }

        private static byte[] ConvertToHardIdReturnPattern(byte[] arr)
        {
            // Byte 4 must be a valid hardID index (0 to 59), or no pattern is built.
            if (arr.Length < 64 || arr[4] > hardID.Length-1)
            {
                return null;
            }
            byte[] temp = new byte[65];
            byte[] expected = new byte[65];
            // expected is arr shifted right by one, so expected[i] is arr[i-1] and expected[5] is
            // arr[4]; expected[0] is never used.
            for (var i =1; i < temp.Length; i++)
            {
                expected[i] = arr[i-1];
            }

            // Byte 0 is set to 0x02; bytes 1 to 63 copy chosen positions of expected, except byte
            // 8, which is looked up in hardID.
            temp[0] = 0x02;
            temp[1] = expected[9];
            temp[2] = expected[47];
            temp[3] = expected[12];
            temp[4] = expected[2];
            temp[5] = expected[15];
            temp[6] = expected[52];
            temp[7] = expected[32];
            temp[8] = hardID[expected[5]];
            temp[9] = expected[42];
            temp[10] = expected[23];
            temp[11] = expected[33];
            temp[12] = expected[21];
            temp[13] = expected[11];
            temp[14] = expected[11];
            temp[15] = expected[32];
            temp[16] = expected[42];
            temp[17] = expected[25];
            temp[18] = expected[62];
            temp[19] = expected[61];
            temp[20] = expected[22];
            temp[21] = expected[34];
            temp[22] = expected[45];
            temp[23] = expected[44];
            temp[24] = expected[43];
            temp[25] = expected[41];
            temp[26] = expected[44];
            temp[27] = expected[51];
            temp[28] = expected[51];
            temp[29] = expected[52];
            temp[30] = expected[50];
            temp[31] = expected[32];
            temp[32] = expected[17];
            temp[33] = expected[24];
            temp[34] = expected[18];
            temp[35] = expected[51];
            temp[36] = expected[6];
            temp[37] = expected[8];
            temp[38] = expected[21];
            temp[39] = expected[29];
            temp[40] = expected[42];
            temp[41] = expected[48];
            temp[42] = expected[44];
            temp[43] = expected[36];
            temp[44] = expected[62];
            temp[45] = expected[61];
            temp[46] = expected[23];
            temp[47] = expected[28];
            temp[48] = expected[32];
            temp[49] = expected[34];
            temp[50] = expected[36];
            temp[51] = expected[33];
            temp[52] = expected[14];
            temp[53] = expected[12];
            temp[54] = expected[51];
            temp[55] = expected[59];
            temp[56] = expected[55];
            temp[57] = expected[43];
            temp[58] = expected[32];
            temp[59] = expected[20];
            temp[60] = expected[30];
            temp[61] = expected[40];
            temp[62] = expected[50];
            temp[63] = expected[8];
            return temp;
        }
    }
}
