/*
 * Loads the application settings. The encoded Setting.ini beside the application is copied into
 * the all-user temp folder, decoded by a native routine into a second temp file, and the GENERAL
 * keys of that decoded file are read into an AppSettings object. GetAppConfig drives this sequence
 * and sets the static decoded-file path that GetSettingGeneral reads, so GetSettingGeneral must
 * run only after that path is set.
 */
using VELMEREN.Entity;
namespace VELMEREN.Common
{
    public class InitSetting
    {
        /// <summary>
        /// Đọc thông tin tập tin cấu hình
        /// </summary>
        /// <returns>Trả về true: Thành công.</returns>
        public bool GetAppConfig()
        {
            try
            {
                Common.Utils.CreateFolderTemp(Common.Utils.GetAllUserTempPath(string.Empty));
                string fullPathSource = string.Empty;
                string fullPathTarget = string.Empty;
                fullPathSource = Common.Utils.GetCurrentPathApp("Setting" + ".ini");
                // Both temp file names carry a timestamp down to milliseconds, so separate runs
                // get distinct names.
                fullPathTarget = Common.Utils.GetAllUserTempPath("SettingCopy" + System.DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".ini");
                m_fullPathFileUser = Common.Utils.GetAllUserTempPath("SettingTemp" + System.DateTime.Now.ToString("yyyyMMdd.hhMMss.fff") + ".ini");

                Common.Utils.CopyFile(fullPathSource, fullPathTarget);

                if (!string.IsNullOrEmpty(fullPathSource) && System.IO.File.Exists(fullPathSource))
                {
                    // Only a return value of 1 counts as success; any other value makes
                    // GetAppConfig return false.
                    int ret = NativeMethods.DecodeXMLFile(fullPathTarget, m_fullPathFileUser);
                    if (ret != 1)
                    {
                        return false;
                    }
                    else
                    {
                        if (System.IO.File.Exists(m_fullPathFileUser))
                        {
                            this.GetSettingGeneral();
                            // The temp files are deleted only after the settings have been read,
                            // because GetSettingGeneral reads from the decoded file.
                            Common.Utils.DeleteFile(m_fullPathFileUser);
                            Common.Utils.DeleteFile(fullPathTarget);
                        }
                    }

                }
                else
                {
                    return false;
                }

            }
            catch (System.Exception ex)
            {
                // Any exception is logged and turned into a false result instead of propagating.
                LogCtrl.WritelogError(ex);
                return false;
            }

            return true;
        }

        private void GetSettingGeneral()
        {
            m_appSettings.AppDataFolder = Utils.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "AppDataFolder", m_fullPathFileUser);
            m_appSettings.DefaultUsername = Utils.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "DefaultUsername", m_fullPathFileUser);
            m_appSettings.DefaultPort = Utils.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "DefaultPort", m_fullPathFileUser);
            m_appSettings.LogFileName = Utils.GetAppSettingInfo(APPSETTINGTYPE.GENERAL, "LogFileName", m_fullPathFileUser);

        }

        private readonly Entity.AppSettings m_appSettings = Entity.AppSettings.CreateInstance();
        private static string m_fullPathFileUser = string.Empty;
    }
}
