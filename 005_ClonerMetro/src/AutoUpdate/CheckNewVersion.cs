/*
 * Checks whether a newer application version is available by comparing the configured current
 * version with the latest version read from a repository object. IsNeedToUpdate fetches that data
 * and stores it in a static field. GetVersionUpdate returns the stored data, so it is null until
 * IsNeedToUpdate has run.
 */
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
        /// <summary>
        /// Overwritten on every check, including with null when the repository yields nothing.
        /// </summary>
        private static VersionUpdate versionUpdate;

        public static VersionUpdate GetVersionUpdate()
        {
            return versionUpdate;
        }

        public static bool IsNeedToUpdate()
        {
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateCheckNewVersionStartLogData());
            // Stays false when data is missing or either string fails to parse. Parts left
            // unspecified also count: "1.2" is lower than "1.2.0", so that pair returns true.
            bool b = false;
           try
            {
                using (GetVersionUpdateFromRepository getVersionUpdate = new GetVersionUpdateFromRepository())
                {
                    string currentVersion = AppSetting.gAppSetting.clonerCurrentVersion;
                    versionUpdate = getVersionUpdate.VersionUpdate;
                    if (versionUpdate != null)
                    {
                        // Compared part by part, so 1.10.0 is newer than 1.9.0.
                        Version currentCloner;
                        Version versionUpdateCloner;
                        if (Version.TryParse(currentVersion, out currentCloner)
                            && Version.TryParse(versionUpdate.ClonerVersion.LatestVersion, out versionUpdateCloner))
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
                // Any failure goes to the caller, and the result and finish log lines are skipped.
                throw ex;
            }
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->IS NEED TO UPDATE : " + b.ToString());
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateCheckNewVersionFinishLogData());
            return b;
        }
    }
}
