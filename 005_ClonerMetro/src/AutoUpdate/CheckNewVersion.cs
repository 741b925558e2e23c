using System;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using ClonerMetro.Common;
using ClonerMetro.Common.JSon;

namespace ClonerMetro.AutoUpdate
{
    public static class CheckNewVersion
    {
        private static VersionUpdate versionUpdate;

        public static VersionUpdate GetVersionUpdate()
        {
            return versionUpdate;
        }

        /// <summary>
        /// Dots are removed from the current version before both sides are compared as integers.
        /// For example, "1.2.3" gives 123, which is below a latest version of "130". LatestVersion
        /// must be plain digits: a dotted value fails TryParse and means no update.
        /// </summary>
        public static bool IsNeedToUpdate()
        {
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateCheckNewVersionStartLogData());
            bool b = false;
           try
            {
                // Disposing this object deletes the shared temporary data folder.
                using (GetVersionUpdateFromRepository getVersionUpdate = new GetVersionUpdateFromRepository())
                {
                    string currentVersion = AppSetting.gAppSetting.clonerCurrentVersion;
                    if (!String.IsNullOrEmpty(currentVersion))
                    {
                        currentVersion = currentVersion.Replace(".", "");

                    }
                    // The result is kept in a static field so DownloadUpdateFiles can read the
                    // file list later.
                    versionUpdate = getVersionUpdate.VersionUpdate;
                    if (versionUpdate != null)
                    {
                        long currentCloner;
                        long versionUpdateCloner;
                        if (long.TryParse(currentVersion, out currentCloner)
                            && long.TryParse(versionUpdate.ClonerVersion.LatestVersion, out versionUpdateCloner))
                        {
                            if (currentCloner < versionUpdateCloner)
                            {
                                b = true;
                            }
                        }
                    }
                }
            }catch (Exception ex)
            {
                throw ex;
            }
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->IS NEED TO UPDATE : " + b.ToString());
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateCheckNewVersionFinishLogData());
            return b;
        }
    }
}
