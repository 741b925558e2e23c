/*
 * Holds the byte width of the header's device-name field and two device-name strings, all as
 * mutable static fields.
 */
namespace ClonerMetro.Common.CommandFile
{
    public static class DeviceName
    {
        /// <summary>
        /// DeviceNameのバイト数
        /// </summary>
        public static int DeviceWordCount = 16;
        /// <summary>
        /// デバイス名
        /// </summary>
        public static string Kaiji = "KJSMRT-AIO-AG-B";

        public static string Zakuro = "ZKR-AIO-L-K-C";
    }
}
