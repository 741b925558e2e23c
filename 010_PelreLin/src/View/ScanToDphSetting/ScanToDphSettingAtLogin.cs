/*
 * Offers Scan to DPH choices for the logged-in state: it fetches file formats, save locations and
 * OCR languages from SybevanService.Current, copies a stored OptionAtLogin onto the current
 * selections, and writes those selections back as a new OptionAtLogin. Initialize does the
 * fetching and then passes the lists to the base-class Initialize* methods on the UI thread.
 * ApplySetting and SaveSetting both work on the same base-class properties, such as
 * BundlePageSetting, FilePassword and the OCR flags.
 */
using PelreLin.Common;
using PelreLin.Common.Log;
using PelreLin.Model.SybevanCommon;
using PelreLin.Model.SybevanCommon.Interface;
using PelreLin.Model.UserSetting;
using PelreLin.Model.UserSetting.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;

namespace PelreLin.View.ScanToDphSetting
{
    public class ScanToDphSettingAtLogin : ScanToDphSettingBase
    {
        public ScanToDphSettingAtLogin(CancellationToken token, int numOfScannedPage)
            : base(token, numOfScannedPage)
        {
        }

        /// <summary>
        /// These defaults return IDs taken from SettingDefault.
        /// </summary>
        protected override string FileFormatDefault
        {
            get { return PelreLin.Model.UserSetting.SettingDefault.FILETYPE_ID_DOCUMENT; }
        }

        protected override string SaveLocationDefault
        {
            get { return PelreLin.Model.UserSetting.SettingDefault.SAVELOCATION_ID; }
        }

        protected override string OcrLanguageDefault
        {
            get { return PelreLin.Model.UserSetting.SettingDefault.OCR_LANGUAGE; }
        }

        /// <summary>
        /// Each pair of fetches is merged into one list in call order, so image formats come before
        /// OCR formats and local locations before cloud ones.
        /// </summary>
        public override void Initialize()
        {
            List<IFileFormat> fileFormats = new List<IFileFormat>();
            AddCollectionFromTask(SybevanService.Current.GetFileFormatsAsync(FILEFORMAT_TYPE_IMAGE, _token), fileFormats);
            AddCollectionFromTask(SybevanService.Current.GetFileFormatsAsync(FILEFORMAT_TYPE_OCR, _token), fileFormats);
            
            List<ISaveLocation> saveLocations = new List<ISaveLocation>();
            AddCollectionFromTask(SybevanService.Current.GetSaveLocationsAsync(SAVELOCATION_TYPE_LOCAL, _token), saveLocations);
            AddCollectionFromTask(SybevanService.Current.GetSaveLocationsAsync(SAVELOCATION_TYPE_CLOUD, _token), saveLocations);
            
            var ocrLanguages = SybevanService.Current.GetOcrLanguages();

            // Only an empty merged list fails. For example, if the cloud fetch returns nothing but
            // the local fetch returns two items, saveLocations has a count of 2 and no exception
            // is thrown.
            if (fileFormats.Count == 0 || saveLocations.Count == 0 || ocrLanguages.Count == 0)
            {
                throw new Exception("ScanToDphSettingAtLogin.Initialize: Fail to get parameter");
            }

            // The three Initialize* calls run together through TaskHelper.RunInUiThreadSync. All
            // service calls have already finished on the calling thread before this point.
            TaskHelper.RunInUiThreadSync(
                () =>
                {
                    InitializeFileFormat(fileFormats);
                    InitializeSaveLocation(saveLocations);
                    InitializeOcrLanguage(ocrLanguages);
                });

        }

        public override bool ApplySetting(ScanToDphOption option)
        {
            // A null option, or one without OptionAtLogin, counts as success and changes nothing.
            if (option == null || option.OptionAtLogin == null)
            {
                return true;
            }

            // The results are combined with the non-short-circuit &=, so every step still runs but
            // any one failure gives false. For example, format true, location false and OCR true
            // returns false.
            bool success = true;

            // When FileInfo is null, the bundle, password and format settings keep their current
            // values.
            if (option.OptionAtLogin.FileInfo != null)
            {
                this.BundlePageSetting.BundlePage = option.OptionAtLogin.FileInfo.BundlePage;
                FilePassword = option.OptionAtLogin.FileInfo.FilePassword.ToSecureString();

                success &= ApplyFormatSetting(option.OptionAtLogin.FileInfo.FileFormat);
            }

            success &= ApplyLocationSetting(option.OptionAtLogin.FileLocationList);

            success &= ApplyOcrSetting(option.OptionAtLogin.OcrLanguage);

            // The OCR flags are copied whatever the outcome of the earlier steps.
            OcrRemoveBlank = option.OptionAtLogin.OcrRemoveBlank;
            OcrImageEnhancement = option.OptionAtLogin.OcrImageEnhancement;
            
            return success;
        }

        /// <summary>
        /// A null argument throws. Any other exception while building is logged and gives false.
        /// </summary>
        public override bool SaveSetting(ScanToDphOption dphOption)
        {
            if (dphOption == null)
            {
                throw new ArgumentException("dphOption");
            }

            try
            {
                OptionAtLogin option = new OptionAtLogin();
                
                option.FileInfo.FileFormat = this.CurrentFileFormat.FormatId;
                option.FileInfo.BundlePage = this.BundlePageSetting.BundlePage;
                option.FileInfo.FilePassword = this.FilePassword.ToUnsecureString();
                option.OcrLanguage = this.CurrentOcrLanguage.OcrLanguageId;
                option.OcrImageEnhancement = this.OcrImageEnhancement;
                option.OcrRemoveBlank = this.OcrRemoveBlank;

                // Entries that share a LocationId merge into one entry whose values come from the
                // last duplicate. For example, the IDs A, B, A give two entries: A, holding the
                // second A's values, and B.
                foreach (var savelocation in this.SaveLocationList)
                {
                    var oldSaveLocation = option.FileLocationList.FirstOrDefault(x => x.Id == savelocation.LocationId);
                    if (oldSaveLocation != null)
                    {
                        oldSaveLocation.IsSelected = savelocation.IsSelected;
                        oldSaveLocation.Path = savelocation.Path;
                        oldSaveLocation.DisplayPath = savelocation.DisplayPath;
                    }
                    else
                    {
                        option.FileLocationList.Add(new SaveDirectory()
                        {
                            Id = savelocation.LocationId,
                            Path = savelocation.Path,
                            DisplayPath = savelocation.DisplayPath,
                            IsSelected = savelocation.IsSelected
                        });
                    }
                }

                // The option is replaced only after it has been fully built, so a failure leaves
                // the previous OptionAtLogin in place.
                dphOption.OptionAtLogin = option;
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "ScanToDphSettingAtLogin.SaveSetting: Exception");
                return false;
            }

        }
    }
}
