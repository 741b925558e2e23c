namespace TORDETEC.Common
{
    /// <summary>
    /// Which list a backup belongs to: this printer's own backups, or other devices' backups that
    /// can be copied to it. DATA_BACKUP is the same value as BackupData.
    /// </summary>
    public enum BackupDataType
    {
        BackupData = 0,
        DATA_BACKUP = BackupData,
        DuplicateData = 1
    }

    /// <summary>
    /// Content type of a backup entry; a normal backup is this printer's own one.
    /// </summary>
    public static class BACKUPRESTORE_CONTENT_TYPE
    {
        public const BackupDataType BKP_TYPE_NORMAL = BackupDataType.BackupData;
    }

    /// <summary>
    /// Layout of DlgAlertRestore: the confirm question, or the progress text of a backup, restore
    /// or copy. COPY is the same value as DUPLICATE.
    /// </summary>
    public enum ALERTTYPE
    {
        CONFIRM,
        BACKUP,
        RESTORE,
        DUPLICATE,
        COPY = DUPLICATE
    }

    public enum CommandPrinterType
    {
        Backup,
        Restore,
        Copy
    }

    /// <summary>
    /// Result of deleting a backup, as returned by BackupRestoreCtrl.DeleteBackup.
    /// </summary>
    public static class DELETION_RESPONSE
    {
        public const APP_ERROR DELETION_SUCCEED_NO_MSG = APP_ERROR.APP_NO_ERROR;
    }
}
