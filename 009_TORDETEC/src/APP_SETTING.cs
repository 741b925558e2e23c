namespace TORDETEC
{
    /// <summary>
    /// Settings read from AppManager.ini (timeouts in seconds, backup limits) and the SNMP
    /// community the host gives; fields, so InitSetting can fill them with TryParse.
    /// </summary>
    public struct APP_SETTING
    {
        public int accessURLTimeout;
        public int accessBkupFileTimeout;
        public int accessRestoreTimeout;
        public int bMaxNum_BackupPrinter, bMaxNum_BackupDevice;
        public string mibCommunity;
    };
}
