using System;

namespace ClonerMetro.Common.LittleEndien2BigEndien
{
    /// <summary>
    /// Little endian → Big endian
    /// </summary>
    public static class EndianExt
    {
        /// <summary>
        /// int値をBig endianの4バイトに変換する
        /// </summary>
        /// <param name="value">int値</param>
        /// <returns>4バイト (上位バイトが先)</returns>
        public static byte[] Int32ToBE(this int value)
        {
            return Int32ToBE(unchecked((uint)value));
        }

        /// <summary>
        /// uint値をBig endianの4バイトに変換する
        /// </summary>
        /// <param name="value">uint値</param>
        /// <returns>4バイト (上位バイトが先)</returns>
        public static byte[] Int32ToBE(this UInt32 value)
        {
            return new byte[]
            {
                (byte)(value >> 24),
                (byte)(value >> 16),
                (byte)(value >> 8),
                (byte)value
            };
        }
    }
}
