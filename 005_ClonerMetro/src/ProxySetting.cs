/*
 * Supplies the proxy user name and password from the proxy INI file in the data folder. The file
 * is read on demand. Each getter reloads both values while its own value is empty, and setters
 * replace the cached value under the same lock.
 */
using System.IO;
using System.Security.Cryptography;
using ClonerMetro.Common;

namespace ClonerMetro
{
	public static class ProxySetting
	{
		/// <summary>
		/// [PROXY]
		///ur = username
		///pw = password
		/// </summary>
		public static string iniProxySection = "PROXY";
		public static string iniKeyPassProxyUsername = "ur";
		public static string iniKeyPassProxyPassword = "pw";
		
		private static string passProxyUsername;
		private static string passProxyPassword;
		public static string PassProxyUserName
		{
            get
            {
                lock (typeof(ProxySetting))
                {
                    // An empty value causes a reload on every get. The reload rewrites both
                    // fields, so a name or password set earlier can be replaced by the file's
                    // value.
                    if (string.IsNullOrEmpty(passProxyUsername))
                        ProxyIniSetting();
                    return (string.IsNullOrEmpty(passProxyUsername)) ? string.Empty : passProxyUsername;
                }
            }
            set
            {
                lock (typeof(ProxySetting))
                {
                    passProxyUsername = value;
                }
            }
		}
		public static string PassProxyPassword
		{
            get
            {
                lock (typeof(ProxySetting))
                {
                    if (string.IsNullOrEmpty(passProxyPassword))
                        ProxyIniSetting();
                    return (string.IsNullOrEmpty(passProxyPassword)) ? string.Empty : passProxyPassword;
                }
            }
            set
            {
                lock (typeof(ProxySetting))
                {
                    passProxyPassword = value;
                }
            }
		}
		public static bool ProxyIniSetting()
		{
		    // The call returns false when AppSetting.InitSetting has not yet set the path or the
		    // file is absent, and the getters then yield empty strings.
		    if (!File.Exists(AppSetting.gProxySettingFilePath))        
				return false;
			IniFileHandle ini = new IniFileHandle(AppSetting.gProxySettingFilePath);
            passProxyUsername = ini.IniReadValue(iniProxySection, iniKeyPassProxyUsername);
			passProxyPassword = ini.IniReadValue(iniProxySection, iniKeyPassProxyPassword);
			return true;
		}
	}
}
