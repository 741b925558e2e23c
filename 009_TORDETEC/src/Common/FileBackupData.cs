/*
 * Bindable record for one backup entry: its type, folder, file name and several display strings
 * such as date, printer name and firmware version. Every setter goes through SetProperty, so
 * PropertyChanged fires only when the new value differs from the old one.
 */
using System.Reflection.Emit;
using TORDETEC.Common;
using System.Windows.Controls;

namespace TORDETEC.Common
{
    public class FileBackupData : PropertyChangeBase
    {
        /// <summary>
        /// ListBackupData.Add uses this value to put the entry in ListData when it is DATA_BACKUP,
        /// and in ListDuplicateData otherwise.
        /// </summary>
        private BackupDataType type;
        //Public Property
        public BackupDataType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                // No property name is passed, so the event carries a null name, which WPF bindings
                // treat as a change to every property of the object.
                this.SetProperty(ref this.type, value);
            }
        }

        private string folder_Path;
        public string Folder_Path
        {
            get
            {
                return this.folder_Path;
            }
            set
            {
                this.SetProperty(ref this.folder_Path, value);
            }
        }

        private string file_Name;
        public string File_Name
        {
            get
            {
                return this.file_Name;
            }
            set
            {
                this.SetProperty(ref this.file_Name, value);
            }
        }

        /// <summary>
        /// Kept as text; nothing here parses or checks it as a date.
        /// </summary>
        private string data_Date;
        public string Data_Date
        {
            get
            {
                return this.data_Date;
            }
            set
            {
                this.SetProperty(ref this.data_Date, value);
            }
        }

        private string data_PrinterName;
        public string Data_PrinterName
        {
            get
            {
                return this.data_PrinterName;
            }
            set
            {
                this.SetProperty(ref this.data_PrinterName, value);
            }
        }

        private string data_FWversion;
        public string Data_FWversion
        {
            get
            {
                return this.data_FWversion;
            }
            set
            {
                this.SetProperty(ref this.data_FWversion, value);
            }
        }

        private string data_BtnName;
        public string Data_BtnName
        {
            get
            {
                return this.data_BtnName;
            }
            set
            {
                this.SetProperty(ref this.data_BtnName, value);
            }
        }

        private string data_BtnDelete;
        public string Data_BtnDelete
        {
            get
            {
                return this.data_BtnDelete;
            }
            set
            {
                this.SetProperty(ref this.data_BtnDelete, value);
            }
        }
    }
}
