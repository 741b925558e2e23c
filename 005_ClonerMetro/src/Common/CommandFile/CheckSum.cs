/*
 * Computes a 32-bit checksum as the sum of the input read as big-endian, unsigned four-byte words.
 */
using System;
using System.Linq;

namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// checksum計算
    /// </summary>
    public class CheckSum
    {
        /// <summary>
        /// checksumを計算する
        /// </summary>
        /// <param name="byteArrayToCheckSum">計算の対象</param>
        /// <returns>checksum</returns>
        public static UInt32 CalculateCheckSum(byte[] byteArrayToCheckSum)
        {
            UInt32 checkSum = 0;
            // Bytes are grouped by index / 4, so indexes 0 to 3 form the first word. The input
            // length must be a multiple of four, because a shorter last group makes
            // BitConverter.ToUInt32 throw.
            var byteGroup = byteArrayToCheckSum.Select((x, i) => new { i, x })
                .GroupBy(x => x.i / 4, x => x.x, (k, g) => g.ToArray()).ToArray();
            foreach (byte[] fourByte in byteGroup)
            {
                if (BitConverter.IsLittleEndian)
                {
                    // Reversing on little-endian machines makes each word read big-endian, so the
                    // bytes 00 00 01 02 add 258.
                    Array.Reverse(fourByte);
                }
                // The sum wraps modulo 2^32 unless the build enables checked arithmetic.
                checkSum += BitConverter.ToUInt32(fourByte, 0);
            }
            return checkSum;
        }
    }
}
