/*
 * Builds and acts on the software list for the DLL currently running, taking an SwRegistry tree
 * read from the registry as input. Every public entry point first picks the DllInfo whose name
 * equals Utility.GetDllName(), and fails if there is none. GetSoftwareList and CheckSoftware
 * filter software entries by their printer models against a printer queue, model name or driver
 * name. GetSoftwareList writes the matches to an XML file, while CheckSoftware answers for one
 * software ID. GetLaunchCommand and LaunchSoftware share GetCommand, which reads a launch XML,
 * picks the software by ID and fills the device placeholders in its launch template.
 */
using System;
using System.IO;
using System.Linq;
using System.Printing;
using System.Text;

using DLF0S001.Entity;

using IF;

namespace DLF0S001.Common
{
    /// <summary>
    /// Holds no state: every member is static, and all data comes from the SwRegistry passed in and
    /// from the XML files named by the callers.
    /// </summary>
    public class SoftwareLaunch
    {
        #region Public methods

        /// <summary>
        ///  Get list software from SD - Card that mactching 
        ///  an IF_SwList.xml with conditions input.
        /// </summary>
        /// <param name="registry">object root of key registry</param>
        /// <param name="outSwListFileName">IF_SwList.xml</param>
        /// <param name="inType">Condition finding.</param>
        /// <param name="inName">Condition Value finding.</param>
        /// <returns>
        ///     true if exporting success, contrary return false.
        /// </returns>
        public static bool GetSoftwareList(SwRegistry registry, ref string outSwListFileName, string inType, string inName)
        {
            var objSoftwareList = new global::IF.SwList();
            try
            {
                var dllName = Utility.GetDllName();
                // The DLL match is exact and case-sensitive. A missing entry, output file name or
                // type string fails the call before any file is touched.
                var objDll = registry.DllInfo.FirstOrDefault(x => x.DllName.Equals(dllName));

                if (objDll == null
                    || string.IsNullOrEmpty(outSwListFileName)
                    || string.IsNullOrEmpty(inType))
                {
                    return false;
                }

                TypeSWList typeSw;
                // If inType does not parse, TryParse leaves typeSw at the enum's zero value and
                // processing continues with that member.
                Enum.TryParse(inType, out typeSw);

                // Others and ScannerName never produce a list, so they fail the call here.
                if (typeSw.Equals(TypeSWList.Others) || typeSw.Equals(TypeSWList.ScannerName))
                {
                    return false;
                }
                
                if (File.Exists(outSwListFileName))
                {
                    // Any existing output file is deleted first, so it is gone even if writing the
                    // new list fails later.
                    Utility.DeleteFile(outSwListFileName);
                }

                objSoftwareList.Body.top_ref_url = objDll.TopReferenceURL;

                foreach (var software in objDll.ListSoftware)
                {
                    // Read value from regitry.
                    var newSoft = new global::IF.SwList.sw();
                    // Each software becomes one sw element. The default name goes first with no
                    // name attribute, followed by one entry per localized name, so a default plus
                    // ja and en gives three swname entries. Package names are built the same way.
                    newSoft.sw_description = software.SWName.Description;
                    newSoft.swid = software.SoftwareId;
                    newSoft.update.module_id = software.ModuleId;
                    newSoft.swname.Add(new global::IF.SwList.sw_name() { value = software.SWName.DefaultName });
                    foreach (var objLocalized in software.SWName.Localized)
                    {
                        newSoft.swname.Add(
                            new global::IF.SwList.sw_name() { name = objLocalized.LocalizeID, value = objLocalized.LocalizeContent });
                    }

                    newSoft.update.package_name.Add(new global::IF.SwList.package_name() { value = software.Package.DefaultName });
                    foreach (var objLocalized in software.Package.Localized)
                    {
                        newSoft.update.package_name.Add(
                            new global::IF.SwList.package_name() { name = objLocalized.LocalizeID, value = objLocalized.LocalizeContent });
                    }

                    // Get Launch info of Printer and Driver    
                    GetLaunchInfo(typeSw, inName, software, ref newSoft, ref objSoftwareList);
                }

                // Only software accepted by GetLaunchInfo is in the list. A list with no matches
                // is still written, so the result is whatever ConvertObjectToXml reports.
                return Utility.ConvertObjectToXml(outSwListFileName, objSoftwareList);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        ///     Get Launch infor of Printer and Driver.
        /// </summary>
        /// <param name="inType">Type write into SwList.</param>
        /// <param name="inName">Name of queue display.</param>
        private static void GetLaunchInfo(TypeSWList inType, string inName, Software software, ref global::IF.SwList.sw soft, ref global::IF.SwList objSoftwareList)
        {
            // Each case appends soft to the list at most once; a case that returns early leaves
            // this software out.
            switch (inType)
            {
                case TypeSWList.All:
                    // All keeps software that has at least one model listing both a driver and a
                    // port; software with no models is skipped.
                    if (software.PrinterModels.Count == 0)
                    {
                        return;
                    }

                    if (software.PrinterModels.Any(model => model.DriverName.Count != 0 && model.PortName.Count != 0))
                    {
                        objSoftwareList.Body.listSw.Add(soft);
                    }

                    break;

                case TypeSWList.PrinterName:
                    {
                        if (string.IsNullOrEmpty(inName))
                        {
                            return;
                        }

                        // The OS queue named inName supplies the driver and a port type derived
                        // from its port name. If there is no such queue, or its driver or port
                        // type is empty, the software is left out.
                        var objPrinterSetting = GetPrinterInfo(inName);
                        if (objPrinterSetting == null || string.IsNullOrEmpty(objPrinterSetting.DriverName))
                        {
                            return;
                        }
                        if (string.IsNullOrEmpty(objPrinterSetting.PortType))
                        {
                            return;
                        }
                        foreach (var model in software.PrinterModels)
                        {
                            foreach (var driver in model.DriverName)
                            {
                                // Drivers are compared case-insensitively, while the port type
                                // must match exactly, for example "USB" or "TCP_IP". The first
                                // match adds the software once and ends the search.
                                if (driver.ToLower().Equals(objPrinterSetting.DriverName.ToLower()) && model.PortName.Contains(objPrinterSetting.PortType))
                                {
                                    objSoftwareList.Body.listSw.Add(soft);
                                    return;
                                }
                            }
                        }
                    }

                    break;

                case TypeSWList.ModelName:
                    if (string.IsNullOrEmpty(inName))
                    {
                        return;
                    }

                    // Model names are compared exactly and case-sensitively.
                    if (software.PrinterModels.Any(model => inName.Equals(model.Modelname)))
                    {
                        objSoftwareList.Body.listSw.Add(soft);
                    }

                    break;

                case TypeSWList.DriverName:
                    if (string.IsNullOrEmpty(inName))
                    {
                        return;
                    }

                    // Unlike the PrinterName case, this driver comparison is exact and
                    // case-sensitive.
                    if (software.PrinterModels.Any(model => model.DriverName.Any(driver => driver.Equals(inName))))
                    {
                        objSoftwareList.Body.listSw.Add(soft);
                    }

                    break;

                // ScannerName never adds software; GetSoftwareList already rejects it before this
                // point.
                case TypeSWList.ScannerName:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        ///     CheckSoftware in IF_SwList.xml 
        ///     match with the key in registry.
        /// </summary>
        /// <param name="registry">object root of key registry.</param>
        /// <param name="inSwId">
        ///     SW ID defined in file 
        ///     IF_SwList which indicate the
        ///     specified SW .
        /// </param>
        /// <param name="inType">
        ///     Information which has 
        ///     being detected by the OS (Model Name or 
        ///     Printer Name or Driver Name?)
        /// </param>
        /// <param name="inName">An information of OS</param>
        public static bool CheckSoftware(SwRegistry registry, string inSwId, string inType, string inName)
        {
            // Function Check Software && port
            try
            {
                var dllName = Utility.GetDllName();
                var objDll = registry.DllInfo.FirstOrDefault(x => x.DllName.Equals(dllName));
                // Uses the same DLL lookup as GetSoftwareList. All three inputs must be non-empty,
                // so the ModelName and DriverName checks also need inName.
                if (objDll == null || string.IsNullOrEmpty(inSwId) || string.IsNullOrEmpty(inType) || string.IsNullOrEmpty(inName))
                {
                    return false;
                }

                TypeSWList typeSw;
                // An unparsable type keeps the enum's zero value, and any type without a case
                // below ends in false.
                Enum.TryParse(inType, out typeSw);

                // Checks the first software whose ID equals inSwId exactly.
                var objSw = objDll.ListSoftware.FirstOrDefault(x => x.SoftwareId.Equals(inSwId));
                if (objSw == null)
                {
                    return false;
                }

                PrinterSetting printer;
                switch (typeSw)
                {
                    case TypeSWList.PrinterName:
                        // Unlike GetLaunchInfo, this check uses exact, case-sensitive list
                        // membership for both driver and port type, so a driver that differs only
                        // in case does not match here.
                        printer = GetPrinterInfo(inName);

                        if (string.IsNullOrEmpty(printer.DriverName) || string.IsNullOrEmpty(printer.PortType))
                        {
                            return false;
                        }

                        foreach (var model in objSw.PrinterModels)
                        {
                            if (model.DriverName.Contains(printer.DriverName) && model.PortName.Contains(printer.PortType))
                            {
                                return true;
                            }
                        }

                        break;

                    case TypeSWList.ModelName:
                        if (objSw.PrinterModels.Any(model => inName.Equals(model.Modelname)))
                        {
                            return true;
                        }

                        break;

                    case TypeSWList.DriverName:
                        // The driver lists of all models are flattened, so a match in any one
                        // model is enough.
                        var driverList = objSw.PrinterModels.SelectMany(model => model.DriverName);
                        if (driverList.Any(driver => driver.Equals(inName)))
                        {
                            return true;
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Get Launch Command when users click Sw title.
        /// In this case function will not sening the launch command. 
        /// Just get string from IF_LaunchSw.xml . 
        /// </summary>
        /// <param name="registry">object root of key registry</param>
        /// <param name="inLaunchSwFileName">
        /// IF_LaunchSw.xml this file has been generated when select sw title 
        /// </param>
        /// <param name="outLaunchCommand"> Out Put Launch Command</param>
        /// <param name="ioLaunchCommandStrSize">Size of OutPut Launch Command </param>
        public static bool GetLaunchCommand(SwRegistry registry, string inLaunchSwFileName, ref string outLaunchCommand, ref int ioLaunchCommandStrSize)
        {
            try
            {
                // GetCommand has already filled the placeholders; this method only fits the result
                // to the caller's size.
                var isSuccess = GetCommand(registry, inLaunchSwFileName, ref outLaunchCommand);
                if (!isSuccess)
                {
                    return false;
                }

                var len = outLaunchCommand.Length;
                // A command longer than the caller's size is cut to size minus one characters, and
                // the size is set to the full length. For example, a 50-character command with
                // size 20 returns 19 characters and size 50; a command that fits leaves the size
                // unchanged.
                if (len > ioLaunchCommandStrSize)
                {
                    outLaunchCommand = outLaunchCommand.Substring(0, ioLaunchCommandStrSize - 1);
                    ioLaunchCommandStrSize = len;
                }

                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Start the software with the launch command read from IF_LaunchSw.xml.
        /// </summary>
        /// <returns>Return true if the process has been started.</returns>
        public static bool LaunchSoftware(SwRegistry registry, string inLaunchSwFileName)
        {
            try
            {
                var outLaunchCommand = string.Empty;
                var command = string.Empty;
                var fileName = string.Empty;

                var isSuccess = GetCommand(registry, inLaunchSwFileName, ref outLaunchCommand);

                if (!isSuccess)
                {
                    return false;
                }

                LogCtrl.WritelogInfo("SoftwareLaunch/LaunchSoftware/outLaunchCommand: " + outLaunchCommand);

                // The command is split at the first occurrence of the extension constant into the
                // executable path and its arguments. Without that constant, both stay empty
                // strings when passed to StartProcess.
                if (outLaunchCommand.Contains(Constant.ExtensionExe))
                {
                    if (outLaunchCommand.Trim().StartsWith("\""))
                    {
                        LogCtrl.WritelogInfo("SoftwareLaunch/LaunchSoftware/path have double qoutes: " + outLaunchCommand);
                        // For a quoted path, the file name is the text between the opening quote
                        // and the end of the extension. Arguments start three characters past its
                        // length, skipping the opening quote, the closing quote and one separator.
                        // For example, a 16-character path sits at indexes 1 to 16, the closing
                        // quote at 17 and a space at 18, so arguments begin at 19.
                        fileName = Path.Combine(outLaunchCommand.Substring(1, outLaunchCommand.IndexOf(Constant.ExtensionExe) - 1) + Constant.ExtensionExe);
                        command = outLaunchCommand.Substring(fileName.Length + 3).Trim();
                    }
                    else
                    {
                        // Unquoted: everything up to and including the first extension match is
                        // the file name, and the untrimmed remainder, leading space included, is
                        // the argument string.
                        fileName = Path.Combine(outLaunchCommand.Substring(0, outLaunchCommand.IndexOf(Constant.ExtensionExe)) + Constant.ExtensionExe);
                        command = outLaunchCommand.Substring(fileName.Length, outLaunchCommand.Length - fileName.Length);
                    }
                }

                return Utility.StartProcess(fileName, command);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        #endregion

        #region Private methods

        private static PrinterSetting GetPrinterInfo(string nameOs)
        {
            // Stays null when no queue has this name or when enumeration throws.
            PrinterSetting printer = null;
            try
            {
                var printServer = new PrintServer();
                // Only local queues and connections to shared printers are searched.
                var printQueues = printServer.GetPrintQueues(new[]
                {
                    EnumeratedPrintQueueTypes.Local,
                    EnumeratedPrintQueueTypes.Connections
                });

                foreach (var queue in printQueues)
                {
                    // Uses the first queue whose name equals nameOs exactly, in a case-sensitive
                    // comparison.
                    if (queue.Name.Equals(nameOs))
                    {
                        printer = new PrinterSetting();
                        printer.NameOS = nameOs;
                        LogCtrl.WritelogInfo("SoftwareLaunch/GetPrinterInfo/NameOS : " + nameOs);

                        printer.PortValue = queue.QueuePort.Name;
                        LogCtrl.WritelogInfo("SoftwareLaunch/GetPrinterInfo/PortValue : " + queue.QueuePort.Name);

                        // The port type is derived only from the port name string.
                        printer.PortType = GetPortType(queue.QueuePort.Name);
                        LogCtrl.WritelogInfo("SoftwareLaunch/GetPrinterInfo/PortType : " + printer.PortType);

                        printer.DriverName = queue.QueueDriver.Name;
                        LogCtrl.WritelogInfo("SoftwareLaunch/GetPrinterInfo/DriverName : " + printer.DriverName);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return printer;
        }

        /// <summary>
        ///   Check Port
        /// </summary>
        private static string GetPortType(string portName)
        {
            string result = string.Empty;

            try
            {
                // A null or empty name gives the empty string, which the printer-name checks treat
                // as no match.
                if (string.IsNullOrEmpty(portName))
                {
                    return result;
                }

                // USB is tested before WSD, so a name containing both counts as USB. Any other
                // non-empty name, for example LPT1, falls back to TCP_IP.
                if (portName.Contains("USB"))
                {
                    result = "USB";
                }
                else if (portName.Contains("WSD"))
                {
                    result = "WSD";
                }
                else
                {
                    result = "TCP_IP";
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return result;
        }

        /// <summary>
        /// Escape a value placed inside a quoted command line argument.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            // Null and empty values come back unchanged.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Follows the Windows command-line quoting rules, where backslashes are literal unless
            // they come before a quote or the end of the value. For example, a\"b becomes a\\\"b
            // and C:\dir\ becomes C:\dir\\, so a trailing backslash cannot escape the closing
            // quote.
            var builder = new StringBuilder();
            var backslashes = 0;
            foreach (var c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                {
                    // 2n+1 backslashes: n escaped backslashes followed by one that escapes the
                    // quote.
                    builder.Append('\\', (backslashes * 2) + 1);
                }
                else
                {
                    builder.Append('\\', backslashes);
                }

                backslashes = 0;
                builder.Append(c);
            }

            // Trailing backslashes are doubled because a closing quote is expected right after the
            // value.
            builder.Append('\\', backslashes * 2);
            return builder.ToString();
        }

        /// <summary>
        /// Get Launch Command.
        /// </summary>
        /// <param name="inLaunchSwFileName">IF_LaunchSw.xml </param>
        /// <param name="outLaunchCommand"> Out Put Launch Command</param>
        private static bool GetCommand(SwRegistry registry, string inLaunchSwFileName, ref string outLaunchCommand)
        {
            try
            {
                var dllName = Utility.GetDllName();
                var objDll = registry.DllInfo.FirstOrDefault(x => x.DllName.Equals(dllName));
                // Fails unless the current DLL has an entry, the file exists, it deserializes, and
                // its swid names a known software.
                if (objDll == null)
                {
                    return false;
                }

                // Check if file not found
                if (!File.Exists(inLaunchSwFileName))
                {
                    return false;
                }

                var launchSw = Utility.ConvertXmlToObject<SwLaunch>(inLaunchSwFileName);
                if (launchSw == null)
                {
                    return false;
                }

                // Takes the first software with the requested ID, using an exact, case-sensitive
                // comparison.
                var objSw = objDll.ListSoftware.FirstOrDefault(x => x.SoftwareId.Equals(launchSw.Body.swid));
                if (objSw == null)
                {
                    return false;
                }

                // For these IDs, or a template containing AddressEditor, the template is taken
                // from the first software with the same ID whose LaunchStartup is non-empty. objSw
                // is itself first in that sequence, so this only changes something when its own
                // template is empty.
                if (objSw.SoftwareId.Equals("{DDD20D19-2EF2-42b6-AD5C-869420C24324}")
                    || objSw.ModuleId.Equals("{CD764B6F-686B-4e4e-95F7-870C03B1D47D}")
                    || objSw.LaunchStartup.Contains("AddressEditor")
                    || objSw.SoftwareId.Equals("{34B334C3-D238-4330-A7DE-BEDA7040AEB2}")
                    || objSw.ModuleId.Equals("{8DD4C961-8609-4cc3-8960-E7AA907EAE76}")
                    || objSw.SoftwareId.Equals("{D79CC464-0179-498a-A055-ACE20F9051E4}")
                    || objSw.ModuleId.Equals("{941F40FB-CE30-4f64-A27A-1A6FC4BFC5AF}"))
                {
                    LogCtrl.WritelogInfo("SoftwareLaunch/GetCommand/Call addressbook");
                    var listSoftwares = objDll.ListSoftware.Where(x => x.SoftwareId.Equals(launchSw.Body.swid));
                    foreach (var soft in listSoftwares)
                    {
                        if (!string.IsNullOrEmpty(soft.LaunchStartup))
                        {
                            // This writes into the registry object passed in, so the copied
                            // template persists for later calls that use the same SwRegistry.
                            objSw.LaunchStartup = soft.LaunchStartup;
                            break;
                        }
                    }

                    LogCtrl.WritelogInfo("SoftwareLaunch/GetCommand/LaunchStartup : " + objSw.LaunchStartup);
                }

                // Without a template no command can be built.
                if (string.IsNullOrEmpty(objSw.LaunchStartup))
                {
                    return false;
                }

                outLaunchCommand = objSw.LaunchStartup;
                LogCtrl.WritelogInfo("SoftwareLaunch/GetCommand/LaunchStartup before: " + outLaunchCommand);

                // In templates naming dlact.exe, placeholders become named switches with quoted,
                // escaped values. For example, a printer named Office A becomes
                // /prticonname:"Office A" followed by a space. Only the printer, port and address
                // placeholders are filled in this branch.
                if (outLaunchCommand.Contains("dlact.exe"))
                {
                    if (outLaunchCommand.Contains(Constant.Printer))
                    {
                        outLaunchCommand = outLaunchCommand.Replace(Constant.Printer, string.Format("/prticonname:\"{0}\" ", EscapeArgument(launchSw.Body.device_info.printer_name)));
                    }

                    if (outLaunchCommand.Contains(Constant.PortConfigTool))
                    {
                        outLaunchCommand = outLaunchCommand.Replace(Constant.PortConfigTool, string.Format("/prtportname:\"{0}\" ", EscapeArgument(launchSw.Body.device_info.port_name)));
                    }

                    if (outLaunchCommand.Contains(Constant.Address))
                    {
                        outLaunchCommand = outLaunchCommand.Replace(Constant.Address, string.Format("/prtip:\"{0}\" ", EscapeArgument(launchSw.Body.device_info.address)));
                    }
                }
                else
                {
                    // Other templates get the escaped value alone, with no switch or quotes added,
                    // so any quoting comes from the template itself. Model, scanner and driver
                    // placeholders are also filled here, in the order shown.
                    if (outLaunchCommand.Contains(Constant.Model))
                    {
                        outLaunchCommand = outLaunchCommand.Replace(Constant.Model, EscapeArgument(launchSw.Body.device_info.model_name));
                    }
                    
                    if (outLaunchCommand.Contains(Constant.Printer))
                    {
                        outLaunchCommand = outLaunchCommand.Replace(Constant.Printer, EscapeArgument(launchSw.Body.device_info.printer_name));
                    }

                    if (outLaunchCommand.Contains(Constant.Scanner))
                    {
                        outLaunchCommand = outLaunchCommand.Replace(Constant.Scanner, EscapeArgument(launchSw.Body.device_info.scanner_name));
                    }

                    if (outLaunchCommand.Contains(Constant.Driver))
                    {
                        outLaunchCommand = outLaunchCommand.Replace(Constant.Driver, EscapeArgument(launchSw.Body.device_info.driver_name));
                    }

                    if (outLaunchCommand.Contains(Constant.PortConfigTool))
                    {
                        outLaunchCommand = outLaunchCommand.Replace(Constant.PortConfigTool, EscapeArgument(launchSw.Body.device_info.port_name));
                    }

                    if (outLaunchCommand.Contains(Constant.Address))
                    {
                        outLaunchCommand = outLaunchCommand.Replace(Constant.Address, EscapeArgument(launchSw.Body.device_info.address));
                    }

                    LogCtrl.WritelogInfo("SoftwareLaunch/GetCommand/LaunchStartup after: " + outLaunchCommand);
                }

                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        #endregion
    }
}
