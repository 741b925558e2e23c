/*
 * Holds the two collections a view binds to, backup entries and duplicate entries, plus two
 * Visibility flags for their empty-list alerts. Add and Clear route by BackupDataType under one
 * lock. The flags change only when ReDisplayArert is called, so call it after changing the lists.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using TORDETEC.Common;

namespace TORDETEC.Common
{
    public class ListBackupData : PropertyChangeBase
    {
        private object lockObject = new object();
        private ObservableCollection<TORDETEC.Common.FileBackupData> _listDuplicateData = new ObservableCollection<TORDETEC.Common.FileBackupData>();
        private ObservableCollection<TORDETEC.Common.FileBackupData> _listData = new ObservableCollection<TORDETEC.Common.FileBackupData>();
        /// <summary>
        /// Both alert fields start as Visibility.Visible, the enum's default, until ReDisplayArert
        /// first runs.
        /// </summary>
        private Visibility _arertNoPrt;
        private Visibility _arertNoBak;
        
        public ObservableCollection<TORDETEC.Common.FileBackupData> ListDuplicateData { get { return this._listDuplicateData; } }
        public ObservableCollection<TORDETEC.Common.FileBackupData> ListData { get { return this._listData; } }
        public Visibility ArertNoPrt { get { return this._arertNoPrt; } }
        public Visibility ArertNoBak { get { return this._arertNoBak; } }

        public void Add(FileBackupData data)
        {
            lock (this.lockObject)
            {
                // Any type other than DATA_BACKUP goes to the duplicate list.
                if (data.Type == BackupDataType.DATA_BACKUP)
                {
                    this._listData.Add(data);
                }
                else
                {
                    this._listDuplicateData.Add(data);
                }
            }
        }

        /// <summary>
        /// Clear data backup on grid
        /// </summary>
        /// <param name="type">0: Data backup - 1: Data Duplicate</param>
        public void Clear(BackupDataType type)
        {
            lock (this.lockObject)
            {
                // As in Add, every type other than DATA_BACKUP clears the duplicate list.
                if (type == BackupDataType.DATA_BACKUP)
                {
                    this._listData.Clear();
                }
                else
                {
                    this._listDuplicateData.Clear();
                }
            }
        }

        public void ReDisplayArert()
        {
            // An empty list shows its alert and a non-empty one collapses it: ArertNoBak follows
            // ListData, and ArertNoPrt follows ListDuplicateData. This method does not take
            // lockObject.
            if (_listData.Count() > 0)
                SetProperty(ref _arertNoBak, Visibility.Collapsed);
            else
                SetProperty(ref _arertNoBak, Visibility.Visible);
            
            if (_listDuplicateData.Count() > 0)
                SetProperty(ref _arertNoPrt, Visibility.Collapsed);
            else
                SetProperty(ref _arertNoPrt, Visibility.Visible);
        }
    }
}
