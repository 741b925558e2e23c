/*
 * Loads the version-update description lazily through GetXmlVersionUpdateObject and caches it.
 * Dispose deletes AppSetting's temporary data folder and everything in it.
 */
using System;
using ClonerMetro.Common;
using ClonerMetro.Common.JSon;

namespace ClonerMetro.AutoUpdate
{
    public class GetVersionUpdateFromRepository : IDisposable
    {
        private VersionUpdate versionUpdate;
        public VersionUpdate VersionUpdate
        {
            get 
            {
                // Loaded on first access only. Later reads return the cached object.
                if (versionUpdate == null) versionUpdate = new GetXmlVersionUpdateObject().VersionUpdate;
                return versionUpdate;
            }
        }

        public void Dispose()
        {

            if (System.IO.Directory.Exists(AppSetting.gsTempAppDataFolder))
            {
                System.IO.Directory.Delete(AppSetting.gsTempAppDataFolder, true);
            }
        }
    }
}
