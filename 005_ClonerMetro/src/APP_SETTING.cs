/*
 * Application settings kept as plain public fields: printer name and sysOID list, timeouts as
 * ints, catalog, download and update URLs, the MIB community, user and password strings, and
 * language and log defaults.
 */
using System.Collections.ObjectModel;


namespace ClonerMetro
{
    public struct APP_SETTING
    {
        //PrinterList
        public string printerName;
        /// <summary>
        /// A reference inside a struct, so copies of APP_SETTING share one list.
        /// </summary>
        public Collection<string> printerSysOIDList;
    
        public int accessURLTimeout; 
        public int accessBkupFileTimeout; 
        public int accessPrinterWgInfoTimeout; 
        public int installWidgetTimeout; 
        public string urlWidgetCatalog; 
        public string urlDownload; 
        public int bMaxNum_BackupPrinter, bMaxNum_SupportWidget; 
        public string mibCommunity; 
        public string passWordAuthenticaltion; 
        public string passWordPolicy; 
        public string userName;
        public string clonerCurrentVersion;
        public string urlUpdateXmlFile;
        public string defaultUserAgent;
        public string defaultLang;
        public string timeWaitActionWidget;
        public string maxSizeFileLog;
    };
}
