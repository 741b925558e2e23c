/*
 * Fetches a JSON file from a server into a local folder through the inherited downloader, or
 * points at a copy already stored there, and returns its text on request. The first constructor
 * downloads at once, while the second only records the local path. JsonString reads the file on
 * every access and decodes it when the raw text is not JSON. Cancellation and updated credentials
 * are passed through from the downloader.
 */
using System;
using ClonerMetro.Common.Downloader;
using ClonerMetro.HandleException.Exceptions;
using ClonerMetro.Common;
using System.IO;

namespace ClonerMetro.Common.JSon
{
    public class GetJsonStringFromRepository : GetInfosFromRepository
    {
        protected ServerType serverType=ServerType.Repository;
        /// <summary>
        /// This flag is static, so a cancelled authentication is seen by every instance. This class
        /// sets it to true but never resets it.
        /// </summary>
        public static bool IsCancelAuthentication = false;
        public string Out_username;
        public string Out_password;

        protected string localFilePath = string.Empty;
        protected string folderPath = string.Empty;
        protected string fileName = string.Empty;


        #region Constructor and Destructor

        public GetJsonStringFromRepository(string uri, string folderPath, string fileName, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout)
        {
            this.serverType = serverType;
            localFilePath = Path.Combine(folderPath, fileName);
            this.folderPath = folderPath;
            this.fileName = fileName;
            Download(uri, folderPath, fileName, serverType, timeoutType);
        }


        /// <summary>
        /// No download happens here: the server type is NotDefined, and JsonString only reads
        /// whatever file already exists at this path.
        /// </summary>
        public GetJsonStringFromRepository(string folderPath, string fileName)
        {
            serverType = ServerType.NotDefined;
            localFilePath = Path.Combine(folderPath, fileName);
            this.folderPath = folderPath;
            this.fileName = fileName;
        }
        #endregion


        #region Properties

        /// <summary>
        /// Gets File's content(JSon format)
        /// </summary>
        public String JsonString
        {
            get
            {
                string result = string.Empty;
                // A missing file gives an empty string. Nothing is cached, so every access reads
                // the disk again.
                if (File.Exists(localFilePath))
                {
                    result = File.ReadAllText(localFilePath);
                    // When the stored text is not JSON, the file is decoded and the decoded
                    // content is returned instead.
                    if (!Utilities.IsJson(result))
                    {
                        using (var fileDecryptor = new DecodeFileAndGetFileContent(folderPath, fileName))
                        {
                            result = fileDecryptor.FileContentString;
                        }
                    }
                }
                return result;
            }
        }

        #endregion

        #region Methods construction
        
        /// <summary>
        /// Download
        /// </summary>
        /// <param name="uri">URI of the file</param>
        /// <param name="folderPath">Local folder to save to</param>
        /// <param name="fileName">Local file name</param>
        protected void Download(string uri, string folderPath, string fileName, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout)
        {
            try
            {
                // The credentials are passed as null so the downloader can fill them in from saved
                // server connections.
                DownloadResult result = downloader.DownloadFile(uri, folderPath, fileName, null, null, serverType,timeoutType);
                if (result == DownloadResult.CancelAuthentication)
                {
                    IsCancelAuthentication = true;
                }

            }
            catch (Exception)
            {
                // Any exception from the download is treated like a cancelled authentication and
                // is not rethrown.
                IsCancelAuthentication = true;
            }

            // value out of username and password to cache
            Out_username = downloader.getUpdateUsername();
            // The credentials are read even after a failure. A downloader that reports none leaves
            // them null.
            Out_password = downloader.getUpdatePassword();
        }
        #endregion

        public void CancelDownload()
        {
            // This is a no-op when no downloader is available.
            if (downloader != null)
            {
                downloader.CancelDownload();
            }

        }

        public bool isCancelDownload()
        {
            if (downloader == null)
            {
                return false;
            }

            return downloader.isCancelDownload();
        }
        
    }
}
