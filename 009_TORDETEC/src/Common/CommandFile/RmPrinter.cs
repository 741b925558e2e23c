/*
 * Shared flag; while it is set, InternalDownload cancels its running download.
 */
namespace TORDETEC.Common.CommandFile
{
    public static class RmPrinter
    {
        public static bool rmPrinterFlag;
    }
}
