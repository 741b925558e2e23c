/*
 * Fetches the update description in two steps and turns it into a VersionUpdate. The getter
 * downloads the update XML named by AppSetting into the temporary app-data folder, decodes it in
 * place, and reads from it the URL of a second, common XML file. That file is then downloaded,
 * decoded and parsed for its App_manager entry. Both helpers only read local files and let
 * exceptions rise; the getter catches them and yields null, and it caches a successful result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ClonerMetro.Common;
using ClonerMetro.Common.JSon;
using ClonerMetro.Common.Downloader;

namespace ClonerMetro.AutoUpdate
{
    class GetXmlVersionUpdateObject : GetInfosFromRepository
    {
        /// <summary>
        /// Cached result. It stays null until a full download and parse succeeds, and any failure
        /// resets it to null, so each read after a failure tries again.
        /// </summary>
        private VersionUpdate versionUpdate;

        public VersionUpdate VersionUpdate
        {
            get
            {
                try
                {
                    if (versionUpdate == null)
                    {
                        string urlUpdateXmlFile = AppSetting.gAppSetting.urlUpdateXmlFile;
                        string urlCommonXmlFile = string.Empty;
                        string fileName = Path.GetFileName(urlUpdateXmlFile);
                        string destinationFile = Path.Combine(AppSetting.gsTempAppDataFolder, fileName);
                        string tempCommoXmlFileName = string.Empty;
                        string tempCommonXmlFilePath = string.Empty;

                        // downloader comes from the base class. When it is null nothing is
                        // downloaded, and the code goes on only if a file already sits at
                        // destinationFile.
                        if (downloader != null)
                            downloader.DownloadFile(urlUpdateXmlFile, AppSetting.gsTempAppDataFolder, fileName, null,null,
                                ServerType.Repository, TimeoutType.WidgetRepositoryAccessTimeout);
                        if (File.Exists(destinationFile))
                        {
                            // Decoding overwrites the downloaded file with its decoded form, and
                            // it must come before GetUrlCommonXmlFile loads the file as XML.
                            NativeMethods.DecodeXMLFile(destinationFile, destinationFile);
                            urlCommonXmlFile = GetUrlCommonXmlFile(destinationFile);
                            // Path.GetFileName keeps the part after the last slash, so the common
                            // file is saved under its own name in the same temporary folder.
                            tempCommoXmlFileName = Path.GetFileName(urlCommonXmlFile);
                            tempCommonXmlFilePath = Path.Combine(AppSetting.gsTempAppDataFolder, tempCommoXmlFileName);

                            // An empty URL skips the download. tempCommonXmlFilePath is then just
                            // the folder, File.Exists returns false for it, and versionUpdate
                            // stays null.
                            if (downloader != null && !string.IsNullOrEmpty(urlCommonXmlFile))
                                downloader.DownloadFile(urlCommonXmlFile, AppSetting.gsTempAppDataFolder, tempCommoXmlFileName, null,null,
                                    ServerType.Repository, TimeoutType.WidgetRepositoryAccessTimeout);
                            if (File.Exists(tempCommonXmlFilePath))
                            {
                                //crypted data from files xml downloaded
                                NativeMethods.DecodeXMLFile(tempCommonXmlFilePath, tempCommonXmlFilePath);
                                versionUpdate = GetVersionUpdateInfoFromCommonXmlFile(tempCommonXmlFilePath);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception lands here, whether from downloading, decoding, a missing XML
                    // node or a helper, so callers see null rather than an error.
                    versionUpdate = null;
                }
                return versionUpdate;
            }
        }

        /// <summary>
        /// Joins the texts of the Common http and file nodes of the decoded update XML into one
        /// URL. Any exception, including a missing file, goes back to the getter.
        /// </summary>
        private static string GetUrlCommonXmlFile(string filePath)
        {
            string urlCommonXmlFile = string.Empty;
            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
                {
                    if (fileStream != null)
                    {
                        XmlDocument xmlTempDocument = new XmlDocument();
                        // A null resolver keeps XmlDocument from fetching external DTDs or
                        // entities while it loads.
                        xmlTempDocument.XmlResolver = null;
                        xmlTempDocument.Load(fileStream);
                        // The two texts are joined without a separator, so http "x/y/" and file
                        // "c.xml" give "x/y/c.xml". A missing node makes SelectSingleNode return
                        // null, and InnerText then throws NullReferenceException.
                        urlCommonXmlFile = xmlTempDocument.SelectSingleNode("//UpdaterInfoFile/body/Common/http").InnerText;
                        urlCommonXmlFile += xmlTempDocument.SelectSingleNode("//UpdaterInfoFile/body/Common/file").InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return urlCommonXmlFile;
        }

        /// <summary>
        /// Parses the decoded common XML. The App_manager node supplies the latest version and
        /// exactly one file to update, whose URL is http followed by file.
        /// </summary>
        private static VersionUpdate GetVersionUpdateInfoFromCommonXmlFile(string filePath)
        {
            VersionUpdate versionUpdate = null;
            try
            {
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
                {
                    if (fileStream != null)
                    {
                        XmlDocument xmlTempDocument = new XmlDocument();
                        xmlTempDocument.XmlResolver = null;
                        xmlTempDocument.Load(fileStream);

                        FilesNeedToUpdate filesNeedToUpdate = new FilesNeedToUpdate();
                        filesNeedToUpdate.FileName = xmlTempDocument.SelectSingleNode("//UpdaterInfoFile/body/App_manager/file").InnerText;
                        filesNeedToUpdate.File_URL = xmlTempDocument.SelectSingleNode("//UpdaterInfoFile/body/App_manager/http").InnerText + xmlTempDocument.SelectSingleNode("//UpdaterInfoFile/body/App_manager/file").InnerText;

                        List<FilesNeedToUpdate> filesNeedUpdate = new List<FilesNeedToUpdate>();
                        filesNeedUpdate.Add(filesNeedToUpdate);

                        ClonerVersion clonerVersion = new ClonerVersion();
                        clonerVersion.LatestVersion = xmlTempDocument.SelectSingleNode("//UpdaterInfoFile/body/App_manager/version").InnerText;
                        clonerVersion.FilesNeedToUpdate = filesNeedUpdate;

                        versionUpdate = new VersionUpdate()
                        {
                            ClonerVersion = clonerVersion
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                throw (ex);
            }
            return versionUpdate;
        }
    }
}
