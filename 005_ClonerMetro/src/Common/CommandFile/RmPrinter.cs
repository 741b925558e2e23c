/*
 * Holds one process-wide flag, false at start and shared by every reader and writer of
 * rmPrinterFlag.
 */
namespace ClonerMetro.Common.CommandFile
{
    public static class RmPrinter
    {
        public static bool rmPrinterFlag = false;
    }
}
