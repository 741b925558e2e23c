/*
 * Serves as the bindable base for the upload settings dialog. It holds the file format, OCR
 * language and save location lists, the chosen values and a SecureString file password, and it
 * raises PropertyChanged for the derived CanExecute and IsPasswordEmpty flags. Subclasses supply
 * default ids and implement Initialize, ApplySetting and SaveSetting. They are expected to load
 * lists through AddCollectionFromTask, then call the Initialize* methods to fill the collections
 * and choose defaults, and only then apply stored settings, because the Apply* methods look ids up
 * in the filled lists. BundlePageSetting is created in the constructor and must exist before
 * CurrentFileFormat is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using PelreLin.Common;
using PelreLin.Common.Log;
using PelreLin.Model.SybevanCommon;
using PelreLin.Model.SybevanCommon.Interface;
using PelreLin.Model.UserSetting;
using PelreLin.Model.UserSetting.Data;

namespace PelreLin.View.ScanToDphSetting
{
    /// <summary>
    /// アップロードのパラメータ設定のViewModel
    /// </summary>
    public abstract class ScanToDphSettingBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Category keys passed to the service list queries; the logout subclass asks for Image
        /// formats and Local locations.
        /// </summary>
        protected static readonly string FILEFORMAT_TYPE_IMAGE = "Image";
        protected static readonly string FILEFORMAT_TYPE_OCR = "Document";

        protected static readonly string SAVELOCATION_TYPE_LOCAL = "Local";
        protected static readonly string SAVELOCATION_TYPE_CLOUD = "Cloud";

        /// <summary>キャンセルトークン</summary>
        protected CancellationToken _token;

        private IFileFormat _currentFileFormat;
        private IOcrLanguage _currentOcrLanguage;
        private BundlePageSetting _bundlePageSetting;
        private ObservableCollection<IFileFormat> _fileFormatList = new ObservableCollection<IFileFormat>();
        private ObservableCollection<IOcrLanguage> _ocrLanguageList = new ObservableCollection<IOcrLanguage>();
        private ObservableCollection<SaveLocation> _saveLocationList = new ObservableCollection<SaveLocation>();
        /// <summary>
        /// OCR flags and the password start from SettingDefault; the password default is turned
        /// into a SecureString once, when the object is constructed.
        /// </summary>
        private bool _ocrRemoveBlank = SettingDefault.OCR_REMOVE_BLANK;
        private bool _ocrImageEnhancement = SettingDefault.OCR_IMAGE_ENHANCEMENT;
        private SecureString _filePassword = SettingDefault.FILE_PASSWORD.ToSecureString();

        /// <summary>既定の初期値（ファイル形式）を取得する</summary>
        protected abstract string FileFormatDefault { get; }

        /// <summary>既定の初期値（保存先）を取得する</summary>
        protected abstract string SaveLocationDefault { get; }

        /// <summary>既定の初期値（OCR言語）を取得する</summary>
        protected abstract string OcrLanguageDefault { get; }

        /// <summary>Viewを初期化する</summary>
        public abstract void Initialize();

        /// <summary>設定クラスをViewに反映する</summary>
        /// <param name="dphOption">ログイン後アップロード設定</param>
        /// <returns>適用に失敗した場合 false</returns>
        public abstract bool ApplySetting(ScanToDphOption dphOption);

        /// <summary>View上の設定値をdphOptionに設定する</summary>
        /// <param name="dphOption">保存対象の設定値を代入するScanToDphOptionオブジェクト</param>
        /// <remarks>指定されたdphOptionにView上の設定値を代入する。<br/>
        /// dphOptionがnullだった場合、ArgumentExceptionを発生させる。</remarks>
        public abstract bool SaveSetting(ScanToDphOption dphOption);

        #region DataBinging Property & Event

        /// <summary>プロパティ変更時の通知イベント</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>ファイル形式リスト</summary>
        public ObservableCollection<IFileFormat> FileFormatList
        {
            get { return _fileFormatList; }
            // Replacing a whole collection is announced by name, but the Initialize methods clear
            // and refill the existing instance instead, so the view keeps the same collection.
            set { PropertyChanged.SetProperty(this, ref _fileFormatList, value, "FileFormatList"); }
        }

        /// <summary>OCR言語リスト</summary>
        public ObservableCollection<IOcrLanguage> OcrLanguageList
        {
            get { return _ocrLanguageList; }
            set { PropertyChanged.SetProperty(this, ref _ocrLanguageList, value, "OcrLanguageList"); }
        }

        /// <summary>保存先リスト</summary>
        public ObservableCollection<SaveLocation> SaveLocationList
        {
            get { return _saveLocationList; }
            set { PropertyChanged.SetProperty(this, ref _saveLocationList, value, "SaveLocationList"); }
        }

        /// <summary>選んだファイル形式</summary>
        /// <remarks>nullはなし</remarks>
        public IFileFormat CurrentFileFormat
        {
            get { return _currentFileFormat; }
            set
            {
                // CanExecute and IsPasswordEmpty both read CurrentFileFormat, so both are
                // re-raised. The value is also pushed into BundlePageSetting, which the
                // constructor must already have created.
                PropertyChanged.SetProperty(this, ref _currentFileFormat, value, "CurrentFileFormat");
                PropertyChanged.RaisePropertyChanged(this, "CanExecute");
                PropertyChanged.RaisePropertyChanged(this, "IsPasswordEmpty");
                this.BundlePageSetting.CurrentFileFormat = value;
            }
        }

        /// <summary>選んだOCR言語</summary>
        /// <remarks>nullはなし</remarks>
        public IOcrLanguage CurrentOcrLanguage
        {
            get { return _currentOcrLanguage; }
            set { PropertyChanged.SetProperty(this, ref _currentOcrLanguage, value, "CurrentOcrLanguage"); }
        }

        /// <summary>BundlePage設定</summary>
        public BundlePageSetting BundlePageSetting
        {
            // Read-only, created once per instance; its own change events are forwarded with a
            // prefixed name.
            get { return _bundlePageSetting; }
        }

        /// <summary>白紙ページを除去するか</summary>
        public bool OcrRemoveBlank
        {
            get { return _ocrRemoveBlank; }
            set { PropertyChanged.SetProperty(this, ref _ocrRemoveBlank, value, "OcrRemoveBlank"); }
        }

        /// <summary>画像補正をするか</summary>
        public bool OcrImageEnhancement
        {
            get { return _ocrImageEnhancement; }
            set { PropertyChanged.SetProperty(this, ref _ocrImageEnhancement, value, "OcrImageEnhancement"); }
        }

        private RelayCommand _passwordChangedCommand;
        /// <summary>
        /// このコマンドを実行するとパスワードに入力したパスワードが入る
        /// </summary>
        /// <remarks>WPFのパスワード入力欄のPasswordはバインドできないため<br/>
        /// このコマンドを代わりに利用してパスワードを反映させる</remarks>
        public RelayCommand PasswordChangedCommand
        {
            get
            {
                // Created lazily on first access and reused. A null can-execute argument is
                // passed, so the command is not gated.
                return _passwordChangedCommand ?? (_passwordChangedCommand = new RelayCommand(x =>
                    {
                        // The command parameter is the PasswordBox control itself; any other
                        // parameter is ignored and the password stays as it is.
                        var passwordBox = x as System.Windows.Controls.PasswordBox;
                        if (passwordBox != null)
                        {
                            this.FilePassword = passwordBox.SecurePassword;
                        }
                    }, null));
            }
        }

        /// <summary>パスワード入力可能な場合、パスワード入力欄が空か</summary>
        public bool IsPasswordEmpty
        {
            // True only when the password is empty and the chosen format allows a password. For
            // example, an empty password with a format whose CanSetPassword is false gives false.
            // Both conditions are rechecked when either the format or the password changes.
            get { return this.FilePassword.Length == 0 && this.CurrentFileFormat != null && this.CurrentFileFormat.CanSetPassword; }
        }

        /// <summary>ファイルパスワード</summary>
        public SecureString FilePassword
        {
            get { return _filePassword; }
            // The setter does not compare with the old value; every assignment re-raises
            // IsPasswordEmpty.
            protected set
            {
                _filePassword = value;
                PropertyChanged.RaisePropertyChanged(this, "IsPasswordEmpty");
            }
        }

        #endregion DataBinging Property & Event

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="token">非同期取得用のキャンセルトークン</param>
        /// <param name="numOfScannedPage">スキャンしたページ数</param>
        public ScanToDphSettingBase(CancellationToken token, int numOfScannedPage)
        {
            // The scanned page count is handed to BundlePageSetting here. Subscribing here makes
            // sure its changes are forwarded for the whole life of this view-model.
            _bundlePageSetting = new BundlePageSetting(numOfScannedPage);
            _token = token;
            _bundlePageSetting.PropertyChanged += BundlePageSetting_PropertyChanged;
        }

        #endregion Constructor

        #region Method

        /// <summary>File Format情報を指定して初期化する</summary>
        /// <param name="formatList">ファイル形式リスト</param>
        protected void InitializeFileFormat(IList<IFileFormat> formatList)
        {
            // An empty or null list throws, so a view is never left with nothing to choose from.
            if (formatList == null || formatList.Count == 0)
            {
                throw new Exception("ScanToDphSettingVm.Initialize: File format not found");
            }

            FileFormatList.Clear();
            foreach (var fileFormat in formatList)
            {
                FileFormatList.Add(fileFormat);
            }

            // An existing selection is kept; the default is applied only when nothing is chosen
            // yet.
            if (this.CurrentFileFormat == null)
            {
                SetDefaultFileFormat();
            }
        }

        /// <summary>Save location情報を指定して初期化する</summary>
        protected void InitializeSaveLocation(IList<ISaveLocation> locationList)
        {
            // Every item must be the concrete SaveLocation type, because the loop below casts to
            // it and subscribes to its change event. A list with any other implementation throws
            // instead.
            if (locationList == null || locationList.Count == 0 ||
                !locationList.All(x => x is SaveLocation))
            {
                throw new Exception("ScanToDphSettingVm.Initialize: Save location not found");
            }

            SaveLocationList.Clear();

            foreach (var location in locationList)
            {
                Logger.WriteInfo("ScanToDphSettingVm.Initialize: Location available ({0})", location.DisplayName);
                var sl = location as SaveLocation;
                // Each location's property changes re-raise CanExecute, since the OK button
                // depends on which locations are selected and available.
                sl.PropertyChanged += location_PropertyChanged;
                SaveLocationList.Add(sl);
            }

            // Unlike formats and languages, the default location is marked selected on every
            // initialization, whatever was selected before.
            SetDefaultLoaction();
        }

        /// <summary>OCR情報を指定して初期化する</summary>
        protected void InitializeOcrLanguage(IList<IOcrLanguage> ocrList)
        {
            if (ocrList == null || ocrList.Count == 0)
            {
                throw new Exception("ScanToDphSettingVm.Initialize: Ocr language not found");
            }

            OcrLanguageList.Clear();
            foreach (var ocrLanguage in ocrList)
            {
                OcrLanguageList.Add(ocrLanguage);
            }

            if (this.CurrentOcrLanguage == null)
            {
                SetDefaultOcrLanguage();
            }
        }

        /// <summary>ファイル形式のデフォルト値を適用する</summary>
        protected void SetDefaultFileFormat()
        {
            if (FileFormatList.Count != 0)
            {
                // Tries the subclass default id first. If that id is missing, the first listed
                // format is used; for example, a default of Image with a list holding only formats
                // of other ids picks the first.
                var result = ApplyFormatSetting(this.FileFormatDefault);
                if (!result)
                {
                    this.CurrentFileFormat = FileFormatList.FirstOrDefault();
                }
            }
        }

        /// <summary>保存先のデフォルト値を適用する</summary>
        protected void SetDefaultLoaction()
        {
            if (SaveLocationList.Count != 0)
            {
                // Only the default or the first location is set to selected; other locations keep
                // their current IsSelected values.
                var loc = SaveLocationList.FirstOrDefault(x => x.LocationId == SaveLocationDefault);
                if (loc != null)
                {
                    loc.IsSelected = true;
                }
                else
                {
                    SaveLocationList[0].IsSelected = true;
                }
            }
        }

        /// <summary>OCR言語のデフォルト値を適用する</summary>
        private void SetDefaultOcrLanguage()
        {
            if (OcrLanguageList.Count != 0)
            {
                var result = ApplyOcrSetting(this.OcrLanguageDefault);
                if (!result)
                {
                    this.CurrentOcrLanguage = OcrLanguageList.FirstOrDefault();
                }
            }
        }

        /// <summary>アップロード設定をファイル形式に適用する</summary>
        protected bool ApplyFormatSetting(string fileFormat)
        {
            // Ids are compared with string ==, which is ordinal and case-sensitive. A miss returns
            // false and leaves the current format unchanged.
            var format = FileFormatList.FirstOrDefault(x => x.FormatId == fileFormat);
            if (format != null)
            {
                CurrentFileFormat = format;
                return true;
            }

            return false;
        }

        /// <summary>アップロード設定を保存先に適用する</summary>
        protected bool ApplyLocationSetting(IList<SaveDirectory> locationSettings)
        {
            if (locationSettings == null)
            {
                // A null list means nothing stored, so it counts as success and the current
                // selection is kept.
                return true;
            }

            // All selections are cleared first, so afterwards only stored entries marked selected
            // are selected. Iterating a copy keeps property-change handlers from disturbing the
            // loop.
            SaveLocationList.ToList().ForEach(x => x.IsSelected = false);
            var result = true;
            foreach (var setting in locationSettings)
            {
                try
                {
                    Logger.WriteInfo("ScanToDphSettingBase.ApplyLocationSetting: Set save location({0})", setting.Id);
                    var location = SaveLocationList.FirstOrDefault(x => setting.Id == x.LocationId);
                    Logger.WriteInfo("ScanToDphSettingBase.ApplyLocationSetting: Get the location");
                    // An unknown id or an unavailable location sets the result to false, but the
                    // loop goes on with the remaining entries.
                    if (location != null && location.IsAvailable)
                    {
                        Logger.WriteInfo("ScanToDphSettingBase.ApplyLocationSetting: loction found (path = {0}, select = {1}, displayPath = {2})", setting.Path, setting.IsSelected, setting.DisplayPath);
                        location.IsSelected = setting.IsSelected;
                        // The path is written only when it differs from the stored one, using the
                        // saved display path with it.
                        if (location.Path == setting.Path)
                        {
                            Logger.WriteInfo("ScanToDphSettingBase.ApplyLocationSetting: Path is already set");
                        }
                        else
                        {
                            location.UpdatePathWithoutVerify(setting.Path, setting.DisplayPath);
                        }
                    }
                    else
                    {
                        // The logged value is the availability flag, or the text "null" when no
                        // location has the id.
                        Logger.WriteInfo("ScanToDphSettingBase.ApplyLocationSetting: File location not available (isAvailable = {0})", location != null ? (object)location.IsAvailable : "null");
                        result = false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "ScanToDphSettingBase.ApplyLocationSetting: Exception");
                    result = false;
                }
            }

            // Ending with no selection counts as failure even if every entry applied cleanly. For
            // example, an empty stored list, or one where every entry has IsSelected false,
            // returns false.
            if (SaveLocationList.All(x => !x.IsSelected))
            {
                result = false;
            }

            Logger.WriteInfo("ScanToDphSettingBase.ApplyLocationSetting: End ApplyLocationSetting");
            return result;
        }

        /// <summary>アップロード設定をOCR言語に適用する</summary>
        protected bool ApplyOcrSetting(string ocrLanguage)
        {
            // Uses the same ordinal id lookup as formats; a miss returns false and leaves the
            // language unchanged.
            var language = OcrLanguageList.FirstOrDefault(x => x.OcrLanguageId == ocrLanguage);
            if (language != null)
            {
                CurrentOcrLanguage = language;
                return true;
            }

            return false;
        }

        /// <summary>「OK」ボタンを押せるか</summary>
        public bool CanExecute
        {
            get
            {
                // OK needs a chosen format and at least one location that is both selected and
                // available. A location that is selected but unavailable does not count.
                if (this.CurrentFileFormat == null)
                {
                    return false;
                }

                return SaveLocationList.Any(x => x.IsSelected && x.IsAvailable);
            }
        }

        /// <summary>BrowseFolderを表示する</summary>
        public bool ShowBrowseFolder(Window owner, SaveLocation location)
        {
            // The folder dialog runs through the UI-thread helper with the shared cancellation
            // token, and its result is cast to bool.
            return (bool)TaskHelper.RunInUiThreadSync(new Func<bool>(() =>
            {
                return location.ShowBrowseFolderDialog(owner, _token);
            }));
        }

        /// <summary>指定されたTaskのタイプをdstに追加する</summary>
        protected void AddCollectionFromTask<T>(Task<IList<T>> task, IList<T> dst)
        {
            try
            {
                // Blocks until the task finishes or the token cancels. Items are appended to dst
                // rather than replacing it, and a null src or dst only logs, leaving dst
                // unchanged. Because errors are swallowed here, callers spot a failure only by an
                // empty result.
                var src = TaskHelper.RunSync(task, _token);
                if (dst == null || src == null)
                {
                    Logger.WriteInfo("ScanToDphSettingVm.AddCollectionFromTask List is null (dst = {0}, src = {1})", dst == null, src == null);
                    return;
                }

                Logger.WriteInfo("ScanToDphSettingVm.AddCollectionFromTask: Count = {0}", src.Count);
                foreach (var item in src)
                {
                    dst.Add(item);
                }
            }
            catch (Exception ex)
            {
                // キャンセルされた場合もここに来る
                Logger.WriteError(ex, "ScanToDphSettingVm.AddCollectionFromTask: Exception");
            }
        }

        #endregion Method

        #region EventHandler

        /// <summary>
        /// 保存先のプロパティ変更時のイベントハンドラ
        /// </summary>
        private void location_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any location, not just selection, triggers a re-check of
            // CanExecute.
            PropertyChanged.RaisePropertyChanged(this, "CanExecute");
        }

        /// <summary>BundlePageSettingのプロパティ変更時のイベント</summary>
        private void BundlePageSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwarded under a nested path name; for example, a change to BundlePage is raised as
            // BundlePageSetting.BundlePage.
            PropertyChanged.RaisePropertyChanged(this, "BundlePageSetting." + e.PropertyName);
        }

        #endregion EventHandler
    }
}
