/*
 * Lists the keys of user-facing messages. Callers pass them as messageId or headerId to
 * MessageUtils.ShowMessage, or straight to LocalizeHelper.Content, to get text in the current
 * language. The string value, not the field name, is what gets looked up, and in several fields
 * the two differ. The fields are static readonly rather than const, so callers read the values at
 * run time instead of having them copied in when compiled.
 */
namespace TORDETEC.Common
{
    public class MessageID
    {

        /// <summary>
        /// The empty constructor is not needed to read any key, since every member is static.
        /// </summary>
        public MessageID() { }

        public static readonly string MSG_WARNING_BROWSE_FILE_VALUE  = "MSG_WARNING_BROWSE_FILE_VALUE";     //File

        public static readonly string IDS_SEARCH_TIME_OUT_CONTENT    = "IDS_SEARCH_TIME_OUT_CONTENT";    //File

        public static readonly string MSG_SEARCH_FILE_CONTENT         = "MSG_SEARCH_FILE_CONTENT";          //File

        public static readonly string MSG_UNABLE_CREATE_FAV_CONTENT     = "MSG_UNABLE_CREATE_FAV_CONTENT";      //File

        public static readonly string MSG_WARNNING_NOT_SAVE_IMAGE       = "MSG_WARNNING_NOT_SAVE_IMAGE";        //File

        public static readonly string MSG_SCANNER_IMG_NOT_SAVE          = "MSG_SCANNER_IMG_NOT_SAVE";       //File
                                                                          
        public static readonly string MSG_TIT_NOT_SAVE_IMAGE            = "MSG_TIT_NOT_SAVE_IMAGE";     //File

        public static readonly string IDS_CONFIRM_DELETE_FAVORITE       = "IDS_CONFIRM_DELETE_FAVORITE";        //File

        public static readonly string MSG_WARNNING_FILE_NAME            = "MSG_WARNNING_FILE_NAME";     //File
        public static readonly string MSG_WARNNING_NAME                 = "MSG_WARNNING_NAME";      //File

        /// <summary>
        /// The field name starts with MSG but its key starts with IDS. Lookups use the key exactly
        /// as written.
        /// </summary>
        public static readonly string MSG_ERRORS_SAME_CUSTOM_NAME       = "IDS_ERRORS_SAME_CUSTOM_NAME";    //File

        public static readonly string MSG_WARNING_EMPTY_FAVORITE_NAME   = "MSG_WARNING_EMPTY_FAVORITE_NAME";   //File

        //Combine
        public static readonly string MSG_WARNING_SUBJECT_EMAIL         = "MSG_WARNING_SUBJECT_EMAIL";  //File
        /// <summary>
        /// Field and key match, including spelling, as they do for most entries here. A key must
        /// match the resource file character for character.
        /// </summary>
        public static readonly string MSG_SUBJECT_FIELD_BLANK           = "MSG_SUBJECT_FIELD_BLANK";    //File
                                                                          
        public static readonly string MSG_HEADER_SUBJECT_FIELD_BLANK    = "MSG_HEADER_SUBJECT_FIELD_BLANK";    //File
        public static readonly string MSG_HEADER_WARNING_SUBJECT_EMAIL  = "MSG_HEADER_WARNING_SUBJECT_EMAIL";          //File

        //Confirm Logout
        public static readonly string MSG_CONFIRM_LOGOUT = "MSG_CONFIRM_LOGOUT"; //File
        public static readonly string IDS_HUB_HEADER = "IDS_HUB_HEADER"; //File


        //Confirm update for Fw printer
        public static readonly string MSG_CONFIRM_EXSIT = "MSG_CONFIRM_EXSIT"; //File
        /// <summary>
        /// The key differs from the field name. Renaming the field changes no lookup, but changing
        /// the string does.
        /// </summary>
        public static readonly string MSG_CONFIRM_CANCEL_UPDATE_FW_PRINTER = "MSG_CANCEL_DOWNLOAD_NEW_FRW"; //File
        /// <summary>
        /// The key has nothing in common with the field name, so search the resource file by the
        /// key, not by the field.
        /// </summary>
        public static readonly string IDS_PRINTER_UPDATING_NEW_FW = "MSG_CANT_CANCEL_THE_FW"; //File
        //Confirm update for Fw printer screen 2
        public static readonly string MSG_CONFIRM_UPDATE = "MSG_CONFIRM_UPDATE"; //File

        public static readonly string MSG_CONFIRM_CANCEL_UPDATE_DMP_PRINTER = "MSG_CONFIRM_CANCEL_UPDATE_DMP_PRINTER"; //File
        public static readonly string MSG_CONFIRM_UPDATE_DMP_PRINTER = "MSG_CONFIRM_UPDATE_DMP_PRINTER"; //File

        // Message download FW update app
        public static readonly string MSG_CLOSE_APP_TO_UPDATE_SW_HEADER= "IDS_CLOSE_APP_TO_UPDATE_SW_HEADER";
        public static readonly string MSG_CLOSE_APP_TO_UPDATE_SW = "IDS_CLOSE_APP_TO_UPDATE_SW";

        // Message for Backup
        public static readonly string MSG_PRINTER_LIST_MSG_BACKUP_UNSUCCESS_GET_DATA = "MSG_PRINTER_LIST_MSG_BACKUP_UNSUCCESS_GET_DATA";
        public static readonly string MSG_PRINTER_LIST_MSG_CONFIRM_BACKUP = "MSG_PRINTER_LIST_MSG_CONFIRM_BACKUP";
        public static readonly string MSG_DEVICE_LIST_MSG_CONFIRM_BACKUPED= "MSG_DEVICE_LIST_MSG_CONFIRM_BACKUPED";
        public static readonly string MSG_PRINTER_LIST_MSG_BACKUP_UNSUCCESS_ACCESS_PRINTER= "MSG_PRINTER_LIST_MSG_BACKUP_UNSUCCESS_ACCESS_PRINTER";
        public static readonly string MSG_PRINTER_LIST_MSG_ERROR_NOT_ENOUGH_SPACE= "MSG_PRINTER_LIST_MSG_ERROR_NOT_ENOUGH_SPACE";
        public static readonly string MSG_PRINTER_LIST_MSG_COMPLETE_BACKUP= "MSG_PRINTER_LIST_MSG_COMPLETE_BACKUP";

        // Message for Restore
        public static readonly string MSG_INSUFFICIENT_DISK_SPACE_TITLE = "MSG_INSUFFICIENT_DISK_SPACE_TITLE";
        public static readonly string IDS_CONTENT_INSUFFICIENT = "IDS_CONTENT_INSUFFICIENT";
      
        public static readonly string MSG_PRINTERLIST_RESTORE_FAIL = "MSG_PRINTERLIST_RESTORE_FAIL";

        public static readonly string MSG_PRINTER_LIST_PRN_CANNOT_ACCESS_PRINTER= "MSG_PRINTER_LIST_PRN_CANNOT_ACCESS_PRINTER";

        //Confirm Delete
        public static readonly string APP_MSG_PRINTER_DELETE_CONFIRM = "APP_MSG_PRINTER_DELETE_CONFIRM";
    }

}
