/*
 * Gathers helpers for the update and registry code. It wraps Windows API imports for libraries,
 * INI files and the printer driver folder, and provides file and folder checks, creation and
 * deletion. It also handles XML serialization to and from files, reads a file's product version,
 * starts processes and finds the running assembly's name. The class keeps no state, and its
 * methods call each other only here and there, such as GetFolderTemp using GetAppDataFolderName
 * and ConvertObjectToXml using DeleteFile. Many methods catch errors themselves and signal failure
 * through a false, empty or null result after logging, so callers mostly test return values.
 */
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DLF0S001;
using System;

namespace DLF0S001.Common
{
    public class Utility
    {
        /// <summary>
        /// Raw kernel32 and winspool imports; the INI reader is reached only through ReadFileINI,
        /// and the driver folder call through the string overload of GetPrinterDriverDirectory.
        /// </summary>
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool FreeLibrary(IntPtr hModule);
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("winspool.drv")]
        public static extern bool GetPrinterDriverDirectory(StringBuilder pName, StringBuilder pEnv, int level,
            [Out] StringBuilder outPath, int bufferSize, ref int bytes);

        /// <summary>
        /// Check access control type
        /// </summary>
        /// <param name="String access">Type of string</param>
        /// <returns>Check access control type</returns>
        public static bool CheckAccessControlType(object access)
        {
            // Returns false as soon as any deny rule is found, explicit or inherited, without
            // regard to which account or right the rule concerns; an argument of any other type
            // also gives false. Only PlatformNotSupportedException is caught here, so other
            // errors, such as a path that does not exist, reach the caller.
            try
            {
                if (access is DirectoryInfo)
                {
                    var di = (DirectoryInfo)access;
                    //Found access rules allow to execute
                    var dInfoSecurity = di.GetAccessControl();
                    var rules = dInfoSecurity.GetAccessRules(true, true, typeof(NTAccount));
                    foreach (FileSystemAccessRule item in rules)
                    {
                        if (item.AccessControlType == AccessControlType.Deny)
                        {
                            return false;
                        }
                    }
                }
                else if (access is FileInfo)
                {
                    var fi = (FileInfo)access;
                    //Found access rules allow to execute
                    var fInfoSecurity = fi.GetAccessControl();
                    var rules = fInfoSecurity.GetAccessRules(true, true, typeof(NTAccount));
                    foreach (FileSystemAccessRule item in rules)
                    {
                        if (item.AccessControlType == AccessControlType.Deny)
                        {
                            return false;
                        }
                    }
                }
                else if (access is string)
                {
                    // A string is always treated as a file path, not a directory path.
                    var fi = new FileInfo((string)access);
                    //Found access rules allow to execute
                    var fInfoSecurity = fi.GetAccessControl();
                    var rules = fInfoSecurity.GetAccessRules(true, true, typeof(NTAccount));
                    foreach (FileSystemAccessRule item in rules)
                    {
                        if (item.AccessControlType == AccessControlType.Deny)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (PlatformNotSupportedException)
            {
                // Mono has no Windows access rules on files: no deny rule.
                return true;
            }
        }

        /// <summary>
        /// Get folder temp
        /// </summary>
        /// <param name="String folderTemp">Type of string</param>
        /// <returns>Get folder temp</returns>
        public static string GetFolderTemp(string folderTemp)
        {
            // Joins the fixed name from GetAppDataFolderName with folderTemp and puts a backslash
            // in front, so the result starts with a separator and is not placed under any special
            // folder here.
            string appData = GetAppDataFolderName();
            return "\\" + Path.Combine(appData, folderTemp);
        }

        /// <summary>
        /// Get App Data folder name
        /// </summary>
        /// <returns>Get App Data folder name</returns>
        public static string GetAppDataFolderName()
        {
            // A fixed folder name that GetFolderTemp builds on.
            return "Torritix Printer Hub";
        }

        /// <summary>
        /// Get AllUser path
        /// </summary>
        /// <param name="String fileName">Type of string</param>
        /// <returns>Get AllUser path</returns>
        public static string GetAllUserPath(string fileName)
        {
            // The machine-wide application data folder, shared by all users, joined with fileName.
            var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            return Path.Combine(path, fileName);
        }

        /// <summary>
        /// Get user path
        /// </summary>
        /// <returns>Get user path</returns>
        public static string GetUserPath()
        {
            // The current user's local application data folder.
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        }

        /// <summary>
        /// Create folder temp
        /// </summary>
        /// <param name="String folderTemp">Type of String</param>
        /// <returns>Create folder temp</returns>
        public static bool CreateFolderTemp(string folderTemp)
        {
            // True when the folder already exists or was created, with CreateDirectory also
            // creating any missing parent folders; every failure is logged and gives false.
            bool existTemp = false;
            if (!Directory.Exists(folderTemp))
            {
                try
                {
                    Directory.CreateDirectory(folderTemp);
                    existTemp = true;
                }
                catch (IOException ex)
                {
                    LogCtrl.WritelogError(ex);
                    return false;
                }
                catch (UnauthorizedAccessException ex)
                {
                    LogCtrl.WritelogError(ex);
                    return false;
                }
                catch (ArgumentException ex)
                {
                    LogCtrl.WritelogError(ex);
                    return false;
                }
                catch (NotSupportedException ex)
                {
                    LogCtrl.WritelogError(ex);
                    return false;
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                    return false;
                }
            }
            else
            {
                existTemp = true;
            }
            return existTemp;

        }

        /// <summary>
        /// Delete folder
        /// </summary>
        /// <param name="String path">Type of String</param>
        /// <returns>Delete folder</returns>
        public static bool DeleteFolder(string path)
        {
            try
            {
                // Deletes recursively with all contents; a missing folder counts as success, and
                // any failure is logged and gives false.
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check file locked
        /// </summary>
        /// <param name="String file">Type of String</param>
        /// <returns>Check file locked</returns>
        public static bool IsFileLocked(FileInfo file)
        {
            // Tries to open the file for reading and writing with no sharing; if that works, the
            // stream is closed at once and the file is reported as free. Any IOException, which
            // includes a missing file, reports it as locked, while other exceptions such as denied
            // access reach the caller.
            var stream = default(FileStream);

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                // The file is unavailable because it is:
                // - Still being written to
                // - Being processed by another thread
                // - Does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Delete file
        /// </summary>
        /// <param name="String path">Type of String</param>
        /// <returns>Delete file</returns>
        public static bool DeleteFile(string path)
        {
            // A missing file counts as success. The four listed errors give false without logging,
            // and any other exception reaches the caller.
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Convert object to xml
        /// </summary>
        /// <param name="String fileName">Type of String</param>
        /// <param name="T objectValue">Type of T</param>
        /// <returns>Convert object to xml</returns>
        public static bool ConvertObjectToXml<T>(string fileName, T objectValue) where T : class
        {
            try
            {
                if (File.Exists(fileName))
                {
                    Utility.DeleteFile(fileName);
                }
                // An empty prefix-to-namespace mapping keeps the serializer from adding the
                // default xsi and xsd namespace declarations to the root element.
                XmlSerializerNamespaces emptyNamepsaces = new XmlSerializerNamespaces();
                emptyNamepsaces.Add("", "");
                var serializer = new XmlSerializer(typeof(T));

                XmlWriterSettings setting = new XmlWriterSettings();
                setting.Indent = true;
                // The file is written as UTF-16 to match the encoding named in the declaration
                // written just below.
                setting.Encoding = Encoding.Unicode;

                using (XmlWriter w = XmlWriter.Create(fileName, setting))
                {
                    // The declaration is written by hand so that it carries standalone="yes";
                    // because the writer is then past the document start, the serializer does not
                    // write a declaration of its own.
                    w.WriteProcessingInstruction("xml", @"version=""1.0"" encoding=""UTF-16"" standalone=""yes""");
                    serializer.Serialize(w, objectValue, emptyNamepsaces);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and gives false, and the old file may already have been
                // deleted by then.
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Convert xml to object
        /// </summary>
        /// <param name="String flieName">Type of String</param>
        /// <returns>Convert xml to object</returns>
        public static T ConvertXmlToObject<T>(string fileName) where T : class
        {
            // Returns null on any failure, such as a missing file, malformed XML or XML that does
            // not match T, after logging it. DTDs are prohibited and no external resources are
            // resolved, so a document with a DOCTYPE fails to load. The file is opened for reading
            // while still letting others read and write it.
            Stream openFileStream = null;
            try
            {
                var DeserializerObject = new XmlSerializer(typeof(T));
                openFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                T obj;
                using (XmlReader reader = XmlReader.Create(openFileStream, readerSettings))
                {
                    obj = (T)DeserializerObject.Deserialize(reader);
                }
                openFileStream.Close();
                return obj;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                if (openFileStream != null)
                {
                    openFileStream.Close();
                }
                return default(T);
            }
        }

        /// <summary>
        /// Get printer driver directory
        /// </summary>
        /// <param name="String path">Type of String</param>
        /// <returns>Get printer driver directory</returns>
        public static string GetPrinterDriverDirectory(string path)
        {
            // Asks Windows for the printer driver folder of the local machine and default
            // environment, using a 1024-character buffer, and joins path to it. If no file exists
            // there, it falls back to a subfolder named 3 without checking that this second file
            // exists. On an exception the result is whatever had been built so far, possibly
            // empty.
            var pathVersion = string.Empty;
            try
            {
                StringBuilder directory = new StringBuilder(1024);
                int capacity = 0;
                GetPrinterDriverDirectory(null, null, 1, directory, 1024, ref capacity);
                pathVersion = Path.Combine(directory.ToString(), path);

                LogCtrl.WritelogInfo("Utility/GetPrinterDriverDirectory/GetPrinterDriverDirectory using api: " + pathVersion);

                if (!File.Exists(Path.Combine(directory.ToString(), path)))
                {
                    pathVersion = Path.Combine(directory.ToString(), "3", path);

                    LogCtrl.WritelogInfo("Utility/GetPrinterDriverDirectory/GetPrinterDriverDirectory using api combine 3 : " + pathVersion);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            LogCtrl.WritelogInfo("Utility/GetPrinterDriverDirectory/pathVersion: " + pathVersion);
            return pathVersion;
        }

       

        /// <summary>
        /// Read file ini
        /// </summary>
        /// <param name="Section">Type of string</param>
        /// <param name="Key">Type of string</param>
        /// <param name="pathInput">Type of string</param>
        /// <returns>Read file ini</returns>
        public static string ReadFileINI(string Section, string Key, string pathInput)
        {
            // Reads one value from an INI file with an empty default, so a missing file, section
            // or key all give an empty string; values longer than the 2048-character buffer are
            // cut off.
            StringBuilder temp = new StringBuilder(2048);
            GetPrivateProfileString(Section, Key, "", temp, 2048, pathInput);
            return temp.ToString();
        }

        /// <summary>
        /// Get properties version 
        /// </summary>
        /// <param name="String path">Type of String</param>
        /// <returns>Get properties version </returns>
        public static string GetPropertiesVersion(string path)
        {
            var version = string.Empty;
            try
            {
                LogCtrl.WritelogInfo("Utility/GetPropertiesVersion/path before: " + path);
                path = Environment.ExpandEnvironmentVariables(path);
                LogCtrl.WritelogInfo("Utility/GetPropertiesVersion/path after: " + path);
                if (!File.Exists(Environment.ExpandEnvironmentVariables(path)))
                {
                    return string.Empty;
                }

                var versionInfo = FileVersionInfo.GetVersionInfo(path);

                var majorVersion = versionInfo.ProductMajorPart;
                var minorVersion = versionInfo.ProductMinorPart;
                var buildVersion = versionInfo.ProductBuildPart;
                var privateVersion = versionInfo.ProductPrivatePart;

                version = string.Format("{0}.{1}.{2}.{3}", majorVersion, minorVersion, buildVersion, privateVersion);

                LogCtrl.WritelogInfo("Utility/GetPropertiesVersion/version " + version);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            LogCtrl.WritelogInfo("Utility/GetPropertiesVersion/Version: " + version);

            return version;
        }

        /// <summary>
        /// Run process
        /// </summary>
        /// <param name="String processPath">Type of String</param>
        /// <param name="String processArgument">Type of String</param>
        /// <returns>Check process is completed</returns>
        public static bool StartProcess(string processPath, string processArgument)
        {
            // Starts the process and returns true without waiting for it, so true means only that
            // it was launched; a start failure is logged and gives false.
            try
            {
                LogCtrl.WritelogInfo("Utility/StartProcess/processPath: " + processPath);
                LogCtrl.WritelogInfo("Utility/StartProcess/processArgument: " + processArgument);

                Process process = new Process();
                process.StartInfo.FileName = processPath;
                if (!string.IsNullOrEmpty(processArgument))
                {
                    // For the one executable name tested here, the argument is trimmed and wrapped
                    // in double quotes, so " my file " becomes "my file" and stays a single
                    // argument.
                    if (processPath.Contains("dlact.exe"))
                    {
                        processArgument = string.Format(Constant.FORMAT_ARGUMENTS, processArgument.Trim());
                        LogCtrl.WritelogInfo("Utility/StartProcess/processPath dlact: " + processArgument);
                    }
                    
                    process.StartInfo.Arguments = processArgument;
                }

                process.Start();
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Get name dll by executing
        /// </summary>
        /// <returns>Name dll by executing</returns>
        public static string GetDllName()
        {
            // The executing assembly's file name without extension, so Foo.dll gives Foo;
            // GetSoftwareInfo uses it to find its registry entry. Errors are logged and give an
            // empty string.
            string dllName = string.Empty;
            try
            {
                string dllPath = Assembly.GetExecutingAssembly().Location;
                dllName = Path.GetFileNameWithoutExtension(dllPath);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return dllName;
        }
    }
}
