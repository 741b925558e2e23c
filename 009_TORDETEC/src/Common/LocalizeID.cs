/*
 * Lists the keys of the plugin's own UI texts, which LocalizeHelper.Content turns into words in
 * the current language.
 */
namespace TORDETEC.Common
{
    public class LocalizeID
    {
        /// <summary>
        /// For these two fields the name and the key string differ, and the key string is what the
        /// resource file must contain.
        /// </summary>
        public static readonly string PLUGIN_NAME = "IDS_PRTTAB_BACKUP_RESTORE";
        public static readonly string PLUGIN_DESCRIPTION = "IDS_PRTTAB_BACKUP_RESTORESTATUS";

        /// <summary>
        /// From here on, each key string matches its field name.
        /// </summary>
        public static readonly string IDS_RESTORING = "IDS_RESTORING";
        public static readonly string IDS_BACKUPING = "IDS_BACKUPING";
        public static readonly string IDS_DUPLICATING = "IDS_DUPLICATING";
        public static readonly string IDS_NO_OTHER_PRT_NETWORK = "IDS_NO_OTHER_PRT_NETWORK";
        public static readonly string IDS_NO_CURRENT_PRT_NETWORK = "IDS_NO_CURRENT_PRT_NETWORK";
        public static readonly string IDS_NO_BAK_AVAIL = "IDS_NO_BAK_AVAIL";
        public static readonly string IDS_NO_OTHER_PRT_DETECTED = "IDS_NO_OTHER_PRT_DETECTED";

        public static readonly string IDS_RESTORE = "IDS_RESTORE";
        public static readonly string IDS_DELETE = "IDS_DELETE";
        public static readonly string IDS_DUPLICATE_NOW = "IDS_DUPLICATE_NOW";
    }

}
