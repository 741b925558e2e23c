/*
 * Provides the widget catalog twice: a local copy read from the catalog folder and a server copy
 * downloaded from the configured catalog URL, each loaded on first access and then cached. When
 * the server cannot be reached, the server copy is read from the local file instead. When the
 * download throws or yields null, it falls back to whatever local copy is cached. Dispose copies
 * the downloaded temp file over the local catalog file, so later local reads see the newest
 * catalog.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.Serialization.Json;
using ClonerMetro.Common.JSon;
using ClonerMetro.Common;
using ClonerMetro.Common.Downloader;
using ClonerMetro.Common.Logger.LogData;

namespace ClonerMetro.WidgetManagement
{
    class GetWidgetCatalogFromRepository : IDisposable
    {
        #region method
        #endregion method
        #region member
        ///local and server WidgetCatalogs
        private WidgetCatalog localWidgetCatalog;

        /// <summary>
        /// A null result is not cached, so the file is read again on the next access.
        /// </summary>
        public WidgetCatalog LocalWidgetCatalog
        {
            get
            {
                if (localWidgetCatalog == null)
                {
                    Trace.WriteLine(new LocalWidgetListStartLogData());
                    localWidgetCatalog = new GetObjectFromRepository<WidgetCatalog>(AppSetting.gsWidgetCatalogFolder, AppSetting.widgetCatalogName).JsonObject;
                    Trace.WriteLine(new LocalWidgetListFinishLogData());
                }
                return localWidgetCatalog;
            }
        }
        private WidgetCatalog serverWidgetCatalog;

        public WidgetCatalog ServerWidgetCatalog
        {
            get
            {
                if (serverWidgetCatalog == null)
                {
                    Trace.WriteLine(new ServerWidgetListStartLogData());
                    //  Check LAN
                    bool bCheckConnect = true;
                    // The connection check runs outside the try, so its exceptions reach the
                    // caller.
                    CheckServerConnectionEnable checkServerConnectionEnable = new CheckServerConnectionEnable();
                    bCheckConnect = checkServerConnectionEnable.IsServerConnectionEnable(AppSetting.gAppSetting.urlWidgetCatalog);
                    try
                    {
                        if (!bCheckConnect)
                        {
                            Trace.WriteLine("GET DATA FROM LOCAL");
                            // A fresh read of the local file, separate from the cached local copy.
                            serverWidgetCatalog = new GetObjectFromRepository<WidgetCatalog>(AppSetting.gsWidgetCatalogFolder, AppSetting.widgetCatalogName).JsonObject;
                        }
                        else
                        {
                            Trace.WriteLine("GET DATA FROM REPOSITORY");
                            // Saved under the catalog name in the temp app data folder, where
                            // Dispose picks it up.
                            serverWidgetCatalog = new GetObjectFromRepository<WidgetCatalog>(AppSetting.gAppSetting.urlWidgetCatalog, AppSetting.gsTempAppDataFolder, AppSetting.widgetCatalogName, ServerType.Repository, TimeoutType.WidgetRepositoryAccessTimeout).JsonObject;
                        }
                    }
                    catch (Exception)
                    {
                        // localWidgetCatalog is null here unless LocalWidgetCatalog was read
                        // earlier, so reading the local copy first is what gives this fallback a
                        // value.
                        serverWidgetCatalog = localWidgetCatalog;
                    }
                    if (serverWidgetCatalog == null)
                    {
                        serverWidgetCatalog = localWidgetCatalog;
                    }
                    Trace.WriteLine(new ServerWidgetListFinishLogData());
                }
                return serverWidgetCatalog;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            string sourceGetWidgetCatalogPath = System.IO.Path.Combine(AppSetting.gsTempAppDataFolder, AppSetting.widgetCatalogName);
            string descGetWidgetCatalogPath = System.IO.Path.Combine(AppSetting.gsWidgetCatalogFolder, AppSetting.widgetCatalogName);
            // Any non-empty file at the temp path is copied, not only one from this instance; an
            // empty or absent file leaves the local catalog as it was.
            if (File.Exists(sourceGetWidgetCatalogPath) && (new FileInfo(sourceGetWidgetCatalogPath)).Length > 0)
            {
                if (!System.IO.Directory.Exists(AppSetting.gsWidgetCatalogFolder))
                {
                    System.IO.Directory.CreateDirectory(AppSetting.gsWidgetCatalogFolder);
                }
                File.Copy(sourceGetWidgetCatalogPath, descGetWidgetCatalogPath, true);
            }
        }
        #endregion IDisposable Members
        #endregion member
    }
}
