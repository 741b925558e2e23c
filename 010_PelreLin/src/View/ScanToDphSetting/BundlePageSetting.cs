/*
 * Holds the user's bundle-page choice and works out what the UI should show, enable and display
 * for it from the current file format and the number of scanned pages. Assigning CurrentFileFormat
 * raises change notifications for the three derived properties, since each of them is computed
 * from it. BundlePageForUi shows the stored choice while bundling can be selected or no format is
 * set; otherwise the format type forces the value.
 */
using PelreLin.Common;
using PelreLin.Model.SybevanCommon.Interface;
using PelreLin.Model.UserSetting;
using System;
using System.ComponentModel;

namespace PelreLin.View.ScanToDphSetting
{
    public class BundlePageSetting : INotifyPropertyChanged
    {
        #region Constant

        private const string FILEFORMAT_TYPE_IMAGE = "Image";
        private const string FILEFORMAT_TYPE_DOCUMENT = "Document";

        #endregion

        #region private variables

        /// <summary>
        /// Starts from the application default until the UI or a caller assigns it.
        /// </summary>
        private bool _bundlePage = SettingDefault.BUNDLE_PAGE;
        private IFileFormat _currentFileFormat;
        /// <summary>
        /// Fixed at construction; only ShowBundlePage reads it.
        /// </summary>
        private int _numOfScannedPage;

        #endregion

        #region Constructor

        public BundlePageSetting(int numOfScannedPage)
        {
            _numOfScannedPage = numOfScannedPage;
        }

        #endregion

        #region Event

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Property

        public IFileFormat CurrentFileFormat
        {
            get
            {
                return _currentFileFormat;
            }
            set
            {
                _currentFileFormat = value;
                PropertyChanged.RaisePropertyChanged(this, "ShowBundlePage");
                PropertyChanged.RaisePropertyChanged(this, "EnableBundlePage");
                PropertyChanged.RaisePropertyChanged(this, "BundlePageForUi");
            }
        }

        public bool BundlePage
        {
            get
            {
                return _bundlePage;
            }
            set
            {
                _bundlePage = value;
                PropertyChanged.RaisePropertyChanged(this, "BundlePageForUi");
            }
        }

        public bool BundlePageForUi
        {
            get
            {
                // When bundling is locked, the type decides: "Document" gives true, "Image" gives
                // false, and any other type also gives false, whatever BundlePage holds.
                if (CurrentFileFormat == null || this.EnableBundlePage)
                {
                    return this.BundlePage;
                }
                switch (CurrentFileFormat.Type)
                {
                    case FILEFORMAT_TYPE_IMAGE:
                        return false;
                    case FILEFORMAT_TYPE_DOCUMENT:
                        return true;
                }
                return false;
            }
            set
            {
                // Writes the stored choice even while a forced value is shown; the getter keeps
                // returning the forced value until bundling becomes selectable again.
                this.BundlePage = value;
            }
        }

        public bool ShowBundlePage
        {
            get
            {
                // For example, an Image format with one scanned page hides the option, and the
                // same format with three pages shows it.
                return CurrentFileFormat != null && CurrentFileFormat.Type == FILEFORMAT_TYPE_IMAGE && _numOfScannedPage > 1;
            }
        }

        public bool EnableBundlePage
        {
            get
            {
                return CurrentFileFormat != null &&  CurrentFileFormat.CanSelectBundling;
            }
        }
        #endregion
    }
}
