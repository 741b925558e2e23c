/*
 * Sets up the upload settings shown before login, offering only image file formats and local save
 * locations, with defaults taken from SettingDefault. Initialize waits on two service queries and
 * throws if either gives nothing, then fills the base lists on the UI thread. ApplySetting copies
 * a stored ScanToDphOption's OptionAtLogin section into the view. SaveSetting writes the view back
 * into that same section, merging save locations by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using PelreLin.Common;
using PelreLin.Common.Log;
using PelreLin.Model.SybevanCommon;
using PelreLin.Model.SybevanCommon.Interface;
using PelreLin.Model.UserSetting;
using PelreLin.Model.UserSetting.Data;

namespace PelreLin.View.ScanToDphSetting
{
    ///<summary>ログイン前アップロード設定用のViewModel</summary>
    public class ScanToDphSettingAtLogout : ScanToDphSettingBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="token">非同期取得用のキャンセルトークン</param>
        /// <param name="numOfScannedPage">スキャンしたページ数</param>
        public ScanToDphSettingAtLogout(CancellationToken token, int numOfScannedPage)
            : base(token, numOfScannedPage)
        {
        }

        /// <summary>既定の初期値（ファイル形式）を取得する</summary>
        protected override string FileFormatDefault
        {
            get { return SettingDefault.FILETYPE_ID_IMAGE; }
        }

        /// <summary>既定の初期値（保存先）を取得する</summary>
        protected override string SaveLocationDefault
        {
            get { return SettingDefault.SAVELOCATION_ID; }
        }

        /// <summary>既定の初期値（OCR言語）を取得する</summary>
        protected override string OcrLanguageDefault
        {
            get { return SettingDefault.OCR_LANGUAGE; }
        }

        /// <summary>Viewを初期化する</summary>
        public override void Initialize()
        {
            // -- 情報を取得 -- //
            var fileFormats = new List<IFileFormat>();
            // AddCollectionFromTask logs and swallows failures and cancellation, so a failed query
            // just leaves its list empty; the count check below is what turns that into an error.
            this.AddCollectionFromTask(
                SybevanService.Current.GetFileFormatsAsync(FILEFORMAT_TYPE_IMAGE, _token),
                fileFormats);

            var saveLocations = new List<ISaveLocation>();
            this.AddCollectionFromTask(
                SybevanService.Current.GetSaveLocationsAsync(SAVELOCATION_TYPE_LOCAL, _token),
                saveLocations);

            if (fileFormats.Count == 0 || saveLocations.Count == 0)
            {
                throw new Exception("ScanToDphSettingAtLogout.Initialize: Fail to get parameter");
            }

            // -- 取得した情報で初期化 -- //
            TaskHelper.RunInUiThreadSync(new Action(() =>
            {
                // Filling the bound ObservableCollections and picking the default selections are
                // both done inside the UI-thread call.
                InitializeFileFormat(fileFormats);
                InitializeSaveLocation(saveLocations);
            }));
        }

        /// <summary>設定クラスをViewに反映する</summary>
        /// <param name="option">ログイン後アップロード設定</param>
        /// <returns>適用に失敗した場合 false</returns>
        public override bool ApplySetting(ScanToDphOption option)
        {
            if (option == null || option.OptionAtLogin == null)
            {
                // A missing option or missing OptionAtLogin section means there is nothing to
                // apply; this counts as success, so the defaults chosen by Initialize stay.
                return true;
            }

            var result = true;
            // Without FileInfo the bundle, password and format stay as they are, but locations are
            // still applied below.
            if (option.OptionAtLogin.FileInfo != null)
            {
                this.BundlePageSetting.BundlePage = option.OptionAtLogin.FileInfo.BundlePage;
                this.FilePassword = option.OptionAtLogin.FileInfo.FilePassword.ToSecureString();
                // Results are combined with &=, so every part is tried even after one fails. For
                // example, an unknown format id makes the result false and leaves the current
                // format unchanged, but locations are still applied.
                result &= ApplyFormatSetting(option.OptionAtLogin.FileInfo.FileFormat);
            }

            result &= ApplyLocationSetting(option.OptionAtLogin.FileLocationList);

            return result;
        }

        /// <summary>View上の設定値をdphOptionに設定する</summary>
        /// <param name="dphOption">保存対象の設定値を代入するScanToDphOptionオブジェクト</param>
        /// <remarks>指定されたdphOptionにView上の設定値を代入する。<br/>
        /// dphOptionがnullだった場合、ArgumentExceptionを発生させる。</remarks>
        public override bool SaveSetting(ScanToDphOption dphOption)
        {
            if (dphOption == null) { throw new ArgumentException("dphOption"); }

            try
            {
                // An existing section is updated in place, so changes made before an exception
                // below stay in the caller's object even though false is returned. A new section
                // is attached only at the end.
                var setting = dphOption.OptionAtLogin ?? new OptionAtLogin();

                setting.FileInfo.FileFormat = this.CurrentFileFormat.FormatId;
                setting.FileInfo.BundlePage = this.BundlePageSetting.BundlePage;
                setting.FileInfo.FilePassword = this.FilePassword.ToUnsecureString();

                foreach (var location in SaveLocationList)
                {
                    // Locations are matched by id. A known entry is updated and an unknown one is
                    // appended; stored entries the view does not list are left untouched.
                    var savedLocation = setting.FileLocationList.FirstOrDefault(x => x.Id == location.LocationId);

                    if (savedLocation != null)
                    {
                        savedLocation.IsSelected = location.IsSelected;
                        savedLocation.Path = location.Path;
                        savedLocation.DisplayPath = location.DisplayPath;
                    }
                    else
                    {
                        setting.FileLocationList.Add(new SaveDirectory
                        {
                            Id = location.LocationId,
                            Path = location.Path,
                            DisplayPath = location.DisplayPath,
                            IsSelected = location.IsSelected
                        });
                    }
                }

                dphOption.OptionAtLogin = setting;
                return true;
            }
            catch (Exception ex)
            {
                // Any failure here is logged and reported as false instead of thrown; for example,
                // when no current format is chosen, reading FormatId fails.
                Logger.WriteError(ex, "ScanToDphSettingAtLogout.SaveSetting: Exception");
                return false;
            }
        }
    }
}
