// Stand-in for the vendor's scan/document service (DLDPHSBM.DphSybevanService), written from
// PelreLin's dynamic calls (Model/SybevanCommon/SybevanService.cs). A sign-in and cloud service
// that can't be had here: logged out until LoginAsync, which logs in as the current user; no
// cloud locations, no login dialog, no web pages. Windows are taken as object so that the
// stand-in needs no WPF.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace DLDPHSBM
{
    public class DphSybevanService
    {
        private static readonly string[] Languages = { "en", "fr", "it", "de", "es", "da", "no", "nl", "sv" };

        private string _language = "en";
        private string _accountName;
        private readonly List<SaveLocation> _localLocations = new List<SaveLocation>
        {
            new SaveLocation("PcOrNetwork", "Local", "PC or network", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)),
        };

        public bool SetLanguage(string lang)
        {
            if (Array.IndexOf(Languages, lang) < 0)
            {
                return false;
            }
            _language = lang;
            return true;
        }

        public string CsbAccountName
        {
            get { return _accountName ?? ""; }
        }

        public bool IsLogined
        {
            get { return _accountName != null; }
        }

        /// <summary>
        /// Logs in as the current user, whether asked from "Dph" or "Local".
        /// </summary>
        public Task<bool> LoginAsync(string loginFrom, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return Task.FromCanceled<bool>(token);
            }
            _accountName = Environment.UserName;
            return Task.FromResult(true);
        }

        public Task LogoutAsync(CancellationToken token)
        {
            _accountName = null;
            return Task.FromResult(true);
        }

        /// <summary>
        /// No dialog here: logs in as LoginAsync does, closes the window it is handed (the
        /// service's sign-in window closes when done) and tells whether it is logged in.
        /// </summary>
        public bool ShowLoginDialog(object window, CancellationToken token)
        {
            var result = LoginAsync("Dph", token).Result;
            ((dynamic)window).Close();
            return result;
        }

        /// <summary>
        /// The service's web pages can't be reached here, so no page is opened.
        /// </summary>
        public bool AccessToDdhPage(string pageType)
        {
            return false;
        }

        public Task<IEnumerable> GetFileFormatsAsync(string type, CancellationToken token)
        {
            var formats = new List<FileFormat>();
            if (type == "Image")
            {
                formats.Add(new FileFormat("pdf", type, "PDF", true, true));
                formats.Add(new FileFormat("jpeg", type, "JPEG", false, false));
                formats.Add(new FileFormat("tiff", type, "TIFF", true, false));
            }
            else if (type == "Document")
            {
                formats.Add(new FileFormat("application/pdf;searchable", type, "Searchable PDF", false, true));
                formats.Add(new FileFormat("application/vnd.openxmlformats-officedocument.wordprocessingml.document", type, "Word", false, false));
            }
            return Task.FromResult<IEnumerable>(formats);
        }

        /// <summary>
        /// The local location is this user's documents folder; no cloud storage is reachable.
        /// </summary>
        public Task<IEnumerable> GetSaveLocationsAsync(string type, CancellationToken token)
        {
            IEnumerable locations = type == "Local" ? _localLocations : new List<SaveLocation>();
            return Task.FromResult(locations);
        }

        public IEnumerable GetActions()
        {
            return new List<ScanAction>
            {
                new ScanAction("ScanToImage"),
                new ScanAction("ScanToExplorer"),
                new ScanAction("ScanToEmail"),
                new ScanAction("ScanToDph"),
            };
        }

        public IEnumerable GetOcrLanguages()
        {
            return new List<OcrLanguage>
            {
                new OcrLanguage("Auto", "Automatic"),
                new OcrLanguage("en", "English"),
                new OcrLanguage("fr", "French"),
                new OcrLanguage("de", "German"),
            };
        }
    }

    public class FileFormat
    {
        public FileFormat(string formatId, string type, string displayName, bool canSelectBundling, bool canSetPassword)
        {
            FormatId = formatId;
            Type = type;
            DisplayName = displayName;
            CanSelectBundling = canSelectBundling;
            CanSetPassword = canSetPassword;
        }

        public string FormatId { get; private set; }
        public string Type { get; private set; }
        public string DisplayName { get; private set; }
        public bool CanSelectBundling { get; private set; }
        public bool CanSetPassword { get; private set; }
    }

    public class OcrLanguage
    {
        public OcrLanguage(string ocrLanguageId, string displayName)
        {
            OcrLanguageId = ocrLanguageId;
            DisplayName = displayName;
        }

        public string OcrLanguageId { get; private set; }
        public string DisplayName { get; private set; }
    }

    public class SaveLocation
    {
        public SaveLocation(string locationId, string type, string displayName, string path)
        {
            LocationId = locationId;
            Type = type;
            DisplayName = displayName;
            Path = path;
            DisplayPath = path;
        }

        public string LocationId { get; private set; }
        public string Type { get; private set; }
        public string DisplayName { get; private set; }
        public object Icon { get { return null; } }
        public string DisplayPath { get; private set; }
        public string Path { get; private set; }
        public bool IsAvailable { get { return Directory.Exists(Path); } }
        public bool IsExpired { get { return false; } }

        /// <summary>
        /// Takes the path when it is an existing folder.
        /// </summary>
        public Task<bool> UpdatePathAsync(string path, CancellationToken token)
        {
            if (!Directory.Exists(path))
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(UpdatePathWithoutVerify(path, path));
        }

        public bool UpdatePathWithoutVerify(string path, string displayPath)
        {
            Path = path;
            DisplayPath = displayPath;
            return true;
        }

        /// <summary>
        /// No folder dialog here: reported as cancelled, the path stays.
        /// </summary>
        public bool ShowBrowseFolderDialog(object owner, CancellationToken token)
        {
            return false;
        }
    }
}
