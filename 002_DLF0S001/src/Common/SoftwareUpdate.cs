/*
 * Checks a server answer for a newer version of one registered software module and then runs the
 * downloaded update package. GetSoftwareInfo reads the server XML and compares its version with
 * the installed one. When the server is newer, it stores the package's size, extraction and
 * execution settings in the static list lstModule and writes a result XML file. UpdateSoftware
 * must come afterwards for the same module id: it finds that stored entry, checks the download's
 * size against it, optionally self-extracts the package, runs the configured command and reads the
 * result code from the command's log file. Both report through a ref result code, where negative
 * values mean failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using DLF0S001.Entity;
using IF;
using System.Security.Principal;
using Release_Description = IF.release_description;
using FileInfo = System.IO.FileInfo;

namespace DLF0S001.Common
{
    public class SoftwareUpdate
    {
        /// <summary>
        /// Filled by GetSoftwareInfo with at most one entry per module id and read by
        /// UpdateSoftware, so state carries from one call to the next; only GetSoftwareInfo
        /// replaces entries.
        /// </summary>
        public static List<ModuleSw> lstModule = new List<ModuleSw>();

        /// <summary>
        /// Check if update package exists or software's newer version
        /// </summary>
        /// <param name="SwRegistry registry">Type of SwRegistry</param>
        /// <param name="string inModuleId">The type of String</param>
        /// <param name="string inRetrievedSwInfoFileName">The type of String</param>
        /// <param name="string outSwInfoFileName">Type of String</param>
        /// <param name="int outResultCode">Type of Int</param>
        /// <returns>Check if update package exists or software's newer version</returns>
        public static bool GetSoftwareInfo(SwRegistry registry, string inModuleId, string inRetrievedSwInfoFileName, string outSwInfoFileName, ref int outResultCode)
        {
            // Result codes set here: -1 for a missing argument or a missing download link, -2 when
            // the registry has no entry for this DLL or module, -21 when the server file is
            // absent, -22 when it cannot be read, -31 when the output file cannot be written, and
            // 0 when the installed version is already current. The method returns false with
            // outResultCode untouched when the format version is not 2, or when an exception
            // escapes, such as a version string that Version cannot parse.
            try
            {
                if (string.IsNullOrEmpty(inModuleId) ||
                    string.IsNullOrEmpty(inRetrievedSwInfoFileName) ||
                    string.IsNullOrEmpty(outSwInfoFileName))
                {
                    return SetErrorCode(ref outResultCode, -1);
                }

                // The assembly's own file name, without extension, selects its DllInfo entry in
                // the registry, and the module is then looked up by id inside that entry only.
                string dllName = Utility.GetDllName();
                DllInfo dllInfo = registry.DllInfo.FirstOrDefault(x => x.DllName.Equals(dllName));
                if (dllInfo == null)
                {
                    return SetErrorCode(ref outResultCode, -2);
                }
                Software software = dllInfo.ListSoftware.FirstOrDefault(x => !string.IsNullOrEmpty(x.ModuleId) && x.ModuleId.Equals(inModuleId));
                if (software == null)
                {
                    return SetErrorCode(ref outResultCode, -2);
                }

                //Create the input file
                SwInfo swInfo = new SwInfo();
                swInfo.Body.sw_info.swid = software.SoftwareId;
                // This can be an empty string when the version source is unknown or unreadable;
                // the Version constructor further down then throws, and the catch returns false.
                swInfo.Body.sw_info.version.current_version = GetCurrentVersion(software);

                //Check if file exists
                if (!File.Exists(inRetrievedSwInfoFileName))
                {
                    return SetErrorCode(ref outResultCode, -21);
                }

                //Read file
                #region read info from xmlReturn
                var xmlReturn = ReadXml<XmlServer>(inRetrievedSwInfoFileName);
                // ReadXml deletes the server file once it has read it, so one answer can be used
                // only once; a second call with the same file name ends in the -21 branch.
                if (xmlReturn == null)
                {
                    return SetErrorCode(ref outResultCode, -22);
                }

                //Check download info exists or not
                if (xmlReturn.header.format_version != 2)
                {
                    LogCtrl.WritelogInfo("SoftwareUpdate/GetSoftwareInfo/Formart != 2");
                    return false;
                }

                var body = xmlReturn.body;
                if (string.IsNullOrEmpty(body.file.href))
                {
                    return SetErrorCode(ref outResultCode, -1);
                }

                //Found file name from server
                swInfo.Body.sw_info.url.Add(new SwInfo.file_url
                {
                    type = "update_module",
                    value = body.file.href
                });

                //Compare current version and server version
                var currentVersion = new Version(swInfo.Body.sw_info.version.current_version);
                // Only the first version entry from the server is compared; an empty version list
                // throws and ends in the catch.
                var newVersion = new Version(body.file.version[0].value);
                // Version compares part by part as numbers. For example, current 1.10.0 against
                // server 1.9.2 gives a positive result, so no update is offered, whereas a plain
                // string compare would order them the other way.
                var versionCompare = currentVersion.CompareTo(newVersion);

                swInfo.Body.sw_info.version.server_version = body.file.version[0].value;
                // When the installed version equals or exceeds the server's, the method returns
                // true with code 0 without touching lstModule or writing the output file.
                if (versionCompare >= 0) // Current version is the latest version
                {
                    swInfo.Body.sw_info.version.server_version = string.Empty;
                    return SetErrorCode(ref outResultCode, 0);
                }
                
                //Get List package
                ModuleSw moduleSw = new ModuleSw();
                // Everything UpdateSoftware needs later is copied here from the server answer.
                // verify is the expected byte count of the download as text, the extract fields
                // control self-extraction, and the exec fields name the command, its arguments,
                // its folder and the log file it writes its result into.
                moduleSw.moduleID = inModuleId;
                moduleSw.verify = body.file.verify.size;
                moduleSw.ExtractType = body.file.execution.extract.type;
                moduleSw.ExtractPar = body.file.execution.extract.par;
                moduleSw.ExecCom = body.file.execution.execcommand.com;
                moduleSw.ExecPar = body.file.execution.execcommand.par;
                moduleSw.ExecDir = body.file.execution.execcommand.dir;
                moduleSw.ExecLog = body.file.execution.execcommand.log;
                LogCtrl.WritelogInfo("ServiceUpdate/GetSoftwareInfo/ExecLog: " + body.file.execution.execcommand.log);
                // The newer answer replaces the module's earlier entry.
                lstModule.RemoveAll(x => x != null && inModuleId.Equals(x.moduleID));
                lstModule.Add(moduleSw);

                //////Compose x003
                if (swInfo.Body.sw_info.url.Count == 0)
                {
                    outResultCode = 0;
                }

                #region compose x003 body

                // Each server description becomes a release description with the same language and
                // text, in the same order.
                var releaseDesList = body.file.description.Select(item => new Release_Description
                {
                    lang = item.lang,
                    value = item.value
                }).ToList();

                swInfo.Body.sw_info.release_des = releaseDesList;
                swInfo.Body.sw_info.module_id = software.ModuleId;
                #endregion

                // Write to file
                if (Utility.ConvertObjectToXml(outSwInfoFileName, swInfo))
                {
                    // On success outResultCode keeps whatever value the caller passed in.
                    return true;
                }
                // A write failure gives -31 even though lstModule already holds the new entry, so
                // UpdateSoftware can still find the package settings.
                return SetErrorCode(ref outResultCode, -31);
                #endregion

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Set Error Code
        /// </summary>
        /// <param name="int errorCode">Type of Int</param>
        /// <param name="int value">Type of Int</param>
        /// <returns>Set Error Code</returns>
        private static bool SetErrorCode(ref int errorCode, int value)
        {
            // Stores the code and turns it into the method result, where zero or a positive value
            // counts as success. For example, -2 gives false, while 0, or a positive code read
            // from an update log, gives true.
            errorCode = value;
            return errorCode >= 0;
        }

        /// <summary>
        /// Evaluate Include
        /// </summary>
        /// <param name="bool isValid">Type of Bool</param>
        /// <param name="List<Update> updates">Type of List<Update></param>
        /// <param name="Version currentVersion">Type of Version</param>
        private static void EvaluateInclude(ref bool isValid, List<Update> updates,Version currentVersion)
        {
            // Walks the update conditions in order and stops at the first one the current version
            // satisfies, so isValid ends true if any condition matched. If none matched, it holds
            // the outcome of the last condition that parsed. Entries with an empty comparison or
            // an unparsable version leave it as it was. Example: current 1.2 with conditions lt
            // 1.0 then gteq 1.1 gives false, then true, and the loop stops.
            foreach (Update item in updates)
            {
                if (string.IsNullOrEmpty(item.update_cmp))
                {
                    continue;
                }

                try
                {
                    Version value = new Version(item.value);

                    LogCtrl.WritelogInfo("ServiceUpdate/EvaluateInclude/update_cmp: " + item.update_cmp + ":value: " + item.value);

                    switch (item.update_cmp)
                    {
                        case Constant.EQ:
                            isValid = currentVersion.CompareTo(value) == 0;
                            break;
                        case Constant.GT:
                            isValid = currentVersion.CompareTo(value) > 0;
                            break;
                        case Constant.GTEQ:
                            isValid = currentVersion.CompareTo(value) >= 0;
                            break;
                        case Constant.LT:
                            isValid = currentVersion.CompareTo(value) < 0;
                            break;
                        case Constant.LTEQ:
                            isValid = currentVersion.CompareTo(value) <= 0;
                            break;
                        default:
                            // An unknown comparison word counts as not matching.
                            isValid = false;
                            break;
                    }

                    if (isValid)
                    {
                        break; // Match the condition, evaluate finished
                    }
                }
                catch (FormatException ex)
                {
                    // A malformed or out-of-range version in one condition is logged and skipped,
                    // and the loop goes on with the next one.
                    LogCtrl.WritelogError(ex);
                }
                catch (OverflowException ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }
        }

        /// <summary>
        /// Read xml file to object and delete the file
        /// </summary>
        /// <param name="filePath">Type of String</param>
        /// <returns>Object read from xml file</returns>
        public static T ReadXml<T>(string filePath) where T : class
        {
            // Returns null when the file is missing or reading throws; otherwise it returns the
            // converted object and deletes the file. The file is deleted even when the conversion
            // failed, because ConvertXmlToObject reports failure by returning null rather than
            // throwing.
            T result = null;
            try
            {
                if (File.Exists(filePath) == false)
                {
                    return null;
                }

                result = Utility.ConvertXmlToObject<T>(filePath);
                Utility.DeleteFile(filePath);
            }
            catch (Exception)
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Setting version with version type
        /// </summary>
        /// <param name="Software soft">Type of Software</param>
        /// <returns>Setting version with version type</returns>
        private static string GetCurrentVersion(Software soft)
        {
            // GetVersion names where the installed version comes from: a fixed value stored in the
            // registry entry, the product version of a file, the product version of a printer
            // driver file, or a value from a dynamically loaded module. Any other value, or an
            // exception such as a null GetVersion, leaves the result empty.
            string currentVersion = string.Empty;
            try
            {
                if (soft.GetVersion.Equals(Constant.VersionKey))
                {
                    currentVersion = soft.VersionKey;
                }
                else if (soft.GetVersion.Equals(Constant.FileVersion))
                {
                    // The stored path may contain environment variables; GetPropertiesVersion
                    // expands them and returns empty if the file is missing.
                    currentVersion = Utility.GetPropertiesVersion(soft.FileVersion);
                }
                else if (soft.GetVersion.Equals(Constant.PrinterDriverVersion))
                {
                    // Resolves the driver file under the system's printer driver folder, with a
                    // fallback subfolder, as GetPrinterDriverDirectory describes.
                    var printDriverDirectory = Utility.GetPrinterDriverDirectory(soft.PrinterDriverVersion);
                    if (!File.Exists(printDriverDirectory)) //in case not found driver then create messaging not found driver
                    {
                        currentVersion = string.Empty;
                    }
                    currentVersion = Utility.GetPropertiesVersion(printDriverDirectory);
                }
                else if (soft.GetVersion.Equals(Constant.CheckModule))
                {
                    currentVersion = LoadDynamicDll.GetSWVersion(soft.CheckModule);
                }

            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return currentVersion;
        }

        /// <summary>
        /// Update software
        /// </summary>
        /// <param name="String inRetrievedFileName">Type of String</param>
        /// <param name="String inModuleId">Type of String</param>
        /// <param name="int outResultCode">Type of Int</param>
        /// <returns>Method return if it performs successfully</returns>
        public static bool UpdateSoftware(string inRetrievedFileName, string inModuleId, ref int outResultCode)
        {
            // Result codes: -12 when the downloaded file is missing, -2 when no module info is
            // stored or the size does not match, the FileNotAccess code when a deny rule is found,
            // and -5 for any exception. Otherwise the code is the number read from the update
            // command's log, where a missing or non-numeric log gives -20.
            try
            {
                //Check parameter
                if (string.IsNullOrEmpty(inRetrievedFileName) || !File.Exists(inRetrievedFileName))
                {
                    return SetErrorCode(ref outResultCode, -12);
                }
                // lstModule is filled only by GetSoftwareInfo, so that call must first have
                // reported a newer version for this module.
                if (lstModule.Count <= 0 || string.IsNullOrEmpty(inModuleId))
                {
                    return SetErrorCode(ref outResultCode, -2);
                }

                //Get package info corresponding with moduleID of download file
                ModuleSw package = lstModule.FirstOrDefault(x => x.moduleID.Equals(inModuleId));

                //Check verify size
                if (package == null || string.IsNullOrEmpty(package.verify))
                {
                    return SetErrorCode(ref outResultCode, -2);
                }
                // The size check is an exact string compare: a 1048576-byte file matches "1048576"
                // but not "01048576" or "1048576 ".
                if (!CheckFileSize(inRetrievedFileName, package.verify))
                {
                    return SetErrorCode(ref outResultCode, -2);
                }

                string extension = Path.GetExtension(inRetrievedFileName);
                LogCtrl.WritelogInfo(string.Format("SoftwareUpdate/UpdateSoftware/extension: {0}", extension));

                //Check access rights of the file
                if (!Utility.CheckAccessControlType(inRetrievedFileName))
                {
                    // Any deny rule on the file, for any account, stops the update here.
                    return SetErrorCode(ref outResultCode, (int)SWResultCode.FileNotAccess);
                }

                //Extract file
                string pathExtract = Path.GetDirectoryName(inRetrievedFileName);
                LogCtrl.WritelogInfo(string.Format("SoftwareUpdate/UpdateSoftware/pathExtract: {0}", pathExtract));
                LogCtrl.WritelogInfo(string.Format("SoftwareUpdate/UpdateSoftware/ExtractType: {0}", package.ExtractType));
                // Self-extraction runs only when the server asked for type self and the file
                // extension contains exe; otherwise nothing is extracted and the command is looked
                // up at the same place. ExtractPar is joined directly to the target folder with no
                // separator, so "/d:" and C:\tmp give "/d:C:\tmp".
                if (package.ExtractType.Equals("self") && extension != null && extension.ToLower().Contains(Constant.FILE_EXE))
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo()
                    {
                        FileName = inRetrievedFileName,
                        Arguments = string.Format("{0}{1}", package.ExtractPar, pathExtract),
                        WindowStyle = ProcessWindowStyle.Hidden
                    };

                    using (Process process = Process.Start(startInfo))
                    {
                        // Blocks until the extractor exits, so the command below starts only after
                        // extraction ends; the extractor's exit code is not checked.
                        process.WaitForExit();
                    }
                }

                //Execution
                string pathExecute = Path.Combine(pathExtract, Path.GetFileNameWithoutExtension(inRetrievedFileName));
                LogCtrl.WritelogInfo(string.Format("SoftwareUpdate/UpdateSoftware/ExecDir{0}", package.ExecDir));
                LogCtrl.WritelogInfo(string.Format("SoftwareUpdate/UpdateSoftware/ExecCom{0}" , package.ExecCom));
                string pathAutoRun = Path.Combine(pathExecute, package.ExecDir, package.ExecCom);
                LogCtrl.WritelogInfo(string.Format("SoftwareUpdate/UpdateSoftware/pathAutoRun{0}" , pathAutoRun));
                string pathLog = Path.Combine(pathExecute, package.ExecDir, package.ExecLog);
                LogCtrl.WritelogInfo(string.Format("SoftwareUpdate/UpdateSoftware/pathLog{0}" , pathLog));
                
                LogCtrl.WritelogInfo(string.Format("SoftwareUpdate/UpdateSoftware/ExecLog{0}", package.ExecLog));
                LogCtrl.WritelogInfo(string.Format("SoftwareUpdate/UpdateSoftware/ExecPar{0}", package.ExecPar));
                
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                processStartInfo.FileName = pathAutoRun;
                if (!string.IsNullOrEmpty(package.ExecPar))
                {
                    processStartInfo.Arguments = package.ExecPar;
                }
                
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // Without administrator rights the runas verb is set, which asks for the command
                // to be started elevated.
                if (!GetAdminRight())
                {
                    processStartInfo.Verb = Constant.RUNAS;
                }

                Process p = new Process();
                p.StartInfo = processStartInfo;
                p.Start();
                // The update result is taken from the log file rather than from the exit code, and
                // the log is read only after the process has exited.
                p.WaitForExit();
                //Check log file
                int result = GetErrorCodeInLog(pathLog);

                LogCtrl.WritelogInfo(string.Format("SoftwareUpdate/UpdateSoftware/result{0}" , result));
                return SetErrorCode(ref outResultCode, result);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return SetErrorCode(ref outResultCode, -5);
            }
        }

        /// <summary>
        /// Get admin right
        /// </summary>
        /// <returns>Get admin right</returns>
        private static bool GetAdminRight()
        {
            // Reports whether the current Windows identity is in the built-in Administrators role
            // or in role id 512. Any failure counts as no rights, which makes UpdateSoftware
            // request elevation.
            bool hasAdministratorRight = false;
            try
            {
                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                if (wi != null)
                {
                    WindowsPrincipal wp = new WindowsPrincipal(wi);
                    hasAdministratorRight = (wp.IsInRole(WindowsBuiltInRole.Administrator) || wp.IsInRole(512));
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return hasAdministratorRight;
        }

        /// <summary>
        /// Check file size
        /// </summary>
        /// <param name="String filePath">Type of String</param>
        /// <param name="String fileSize">Type of String</param>
        /// <returns>Check file size</returns>
        private static bool CheckFileSize(string filePath, string fileSize)
        {
            // True only when the file exists and its length, written as invariant-culture digits,
            // equals fileSize exactly; errors are logged and give false.
            try
            {
                if (File.Exists(filePath))
                {
                    FileInfo fileInfo = new FileInfo(filePath);
                    if (fileInfo.Length.ToString(CultureInfo.InvariantCulture).Equals(fileSize))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Get error code in log
        /// </summary>
        /// <param name="string inFileName">Type of String</param>
        /// <returns>Get error code in log</returns>
        private static int GetErrorCodeInLog(string inFileName)
        {
            // -20 is the result when the log is missing or its first line is not a number; only
            // the first line is read. An empty log makes ReadLine return null, which
            // Convert.ToInt32 turns into 0, so it counts as success.
            int errorCode = -20;
            try
            {
                if (!File.Exists(inFileName))
                {
                    return errorCode;
                }

                using (StreamReader sr = new StreamReader(inFileName))
                {
                    string errorLog = sr.ReadLine();
                    errorCode = Convert.ToInt32(errorLog);
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return errorCode;
        }
    }
}
