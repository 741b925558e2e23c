/*
 * Keeps the list of known printers and the printer currently being set up, and persists them in an
 * encoded store under the app data folder. Every load or save first decodes that store into a
 * plain temporary INI copy, reads or writes numbered "k_Printer" sections in it, and deletes the
 * copy; saves then encode it back. InitSetting fills gPrinterList from the store.
 * InitSettingParameter handles a printer given by parameters: it calls SearchPrinterInformation,
 * which splits address and port and calls GetPrinterSettingInfo to query the printer over SNMP,
 * leaving the answer in gPrinterSetting. AppendItem, Replace and RemoveItem change the list and
 * rewrite the whole store through WriteAllSettingToINI, using the paths the init methods set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Net;
using ClonerMetro.Common;
using System.Diagnostics;


namespace ClonerMetro
{
    /// <summary>
    /// for print setting data
    /// </summary>
    internal static class PrinterData
    {
        //----------------------------------
        // Constants
        //----------------------------------
        public const int MIB_MAX_STRING_SIZE = 3000;
        //----------------------------------
        // Private member var
        //----------------------------------
        private const string _SETTING_FILE = "\\PrintersSettingTmp.ini";
        /// <summary>
        /// The encoded store is the file kept between runs; _SETTING_FILE names the plain copy
        /// decoded beside it, which the methods here delete after use. Both names start with a
        /// backslash because they are appended directly to the app data folder path.
        /// </summary>
        private const string _SETTING_FILE_ENCODE = "\\PrintersSetting.ini";
        private const int _MAX_SETTING_SIZE = 512;

        /// <summary>
        /// Known printers in section order: entry k is written to section "k_Printer", so after
        /// InitSetting loads every stored section a list index and a section number refer to the
        /// same printer.
        /// </summary>
        public static List<PRINT_SETTING> gPrinterList = new List<PRINT_SETTING>();
        /// <summary>
        /// The printer being worked on. GetPrinterSettingInfo sets it from the SNMP answer, and
        /// InitSettingParameter may replace it with a record merged from a stored section;
        /// GetPrinterIndex finds it in the list by MAC address.
        /// </summary>
        public static PRINT_SETTING gPrinterSetting;

        /// <summary>
        /// Both paths stay empty until InitSetting or InitSettingParameter runs;
        /// WriteAllSettingToINI, AddInfo and the section lookups use them as they are.
        /// </summary>
        public static string gPrinterSettingFile = "";
        public static string gPrinterSettingEncode = "";

        // Temporary variable for delegate thread
        private static string gThreadGetPrinterInfo_Name;    // Model name or IP address
        /// <summary>
        /// Holds null when no port was given; GetPrinterSettingInfo copies it into the result
        /// unless a stored port was found by address.
        /// </summary>
        private static string gThreadGetPrinterInfo_Port;    // Port
        /// <summary>
        /// Replaced by a fresh PRINT_SETTING at the start of every GetPrinterSettingInfo call, so
        /// values written by the SNMP dialog loop never carry over from an earlier lookup.
        /// </summary>
        private static PRINT_SETTING gThreadGetPrinterInfo_Result = new PRINT_SETTING();   // Result
        /// <summary>
        /// Owner window for the message box and the DlgSetSNMP dialogs that GetPrinterSettingInfo
        /// shows.
        /// </summary>
        public static Control Parent;

        /// <summary>
        /// Rebuilds gPrinterList from the stored file. Returns false when the app data folder is
        /// missing, decoding reports 0 or any exception occurs, and true with an empty list when no
        /// encoded store exists yet. The list is cleared first, so an exception part way through
        /// leaves only the entries read before it.
        /// </summary>
        public static bool InitSetting()
        {
            gPrinterList.Clear();
            // check folder store data
            if (!Directory.Exists(AppSetting.gsAppDataFolder)) return false;

            // The paths are set before the existence check, so when no store exists yet the method
            // still returns true with both paths ready for a later save.
            gPrinterSettingEncode = AppSetting.gsAppDataFolder + _SETTING_FILE_ENCODE;
            gPrinterSettingFile = AppSetting.gsAppDataFolder + _SETTING_FILE;
            if (!File.Exists(gPrinterSettingEncode))
                return true;

            try
            {
                // decode file xml encode
                int result = NativeMethods.DecodeXMLFile(gPrinterSettingEncode, gPrinterSettingFile);
                // A result of 0 is treated as failure; any other value counts as success.
                if (result == 0)
                    return false;
                // Sections are read in order 0_Printer, 1_Printer and so on, and the first section
                // whose macAddress reads back empty ends the loop, so any sections after a gap are
                // not loaded.
                int i = 0;
                PRINT_SETTING si = new PRINT_SETTING();
                do
                {
                    si = new PRINT_SETTING();
                    si.macAddress = IniSetting.GetSetting(i.ToString() + "_Printer", "macAddress", gPrinterSettingFile);
                    if (si.macAddress.Length == 0)
                        break;
                    si.sysOID = IniSetting.GetSetting(i.ToString() + "_Printer", "sysOID", gPrinterSettingFile);
                    si.sysDescr = IniSetting.GetSetting(i.ToString() + "_Printer", "sysDescr", gPrinterSettingFile);
                    si.sysName = IniSetting.GetSetting(i.ToString() + "_Printer", "sysName", gPrinterSettingFile);
                    si.sysLocation = IniSetting.GetSetting(i.ToString() + "_Printer", "sysLocation", gPrinterSettingFile);
                    si.hrDeviceDescr = IniSetting.GetSetting(i.ToString() + "_Printer", "hrDeviceDescr", gPrinterSettingFile);
                    si.ipv4Address = IniSetting.GetSetting(i.ToString() + "_Printer", "ipv4Address", gPrinterSettingFile);
                    si.ipv6Address = IniSetting.GetSetting(i.ToString() + "_Printer", "ipv6Address", gPrinterSettingFile);
                    si.port = IniSetting.GetSetting(i.ToString() + "_Printer", "port", gPrinterSettingFile);
                    si.cert_id = IniSetting.GetSetting(i.ToString() + "_Printer", "cert_id", gPrinterSettingFile);
                    si.cert_pass = IniSetting.GetSetting(i.ToString() + "_Printer", "cert_pass", gPrinterSettingFile);
                    si.mibCommunity = IniSetting.GetSetting(i.ToString() + "_Printer", "mibCommunity", gPrinterSettingFile);
                    si.v3UserName = IniSetting.GetSetting(i.ToString() + "_Printer", "v3UserName", gPrinterSettingFile);
                    si.v3AuthenticationPassWord = IniSetting.GetSetting(i.ToString() + "_Printer", "v3AuthenticationPassWord", gPrinterSettingFile);
                    si.v3PrivacyPassWord = IniSetting.GetSetting(i.ToString() + "_Printer", "v3PrivacyPassWord", gPrinterSettingFile);
                    si.v3AuthenticationAlgorithm = IniSetting.GetSetting(i.ToString() + "_Printer", "v3AuthenticationAlgorithm", gPrinterSettingFile);
                    si.v3PrivacyAlgorithm = IniSetting.GetSetting(i.ToString() + "_Printer", "v3PrivacyAlgorithm", gPrinterSettingFile);
                    si.printerModel = IniSetting.GetSetting(i.ToString() + "_Printer", "printerModel", gPrinterSettingFile);
                    si.printerName = IniSetting.GetSetting(i.ToString() + "_Printer", "printerName", gPrinterSettingFile);
                    si.SNMPCommunity = IniSetting.GetSetting(i.ToString() + "_Printer", "SNMPCommunity", gPrinterSettingFile);

                    // Cert bSavePass bSavePort
                    string tSavePort = IniSetting.GetSetting(i.ToString() + "_Printer", "cert_bSavePort", gPrinterSettingFile);
                    // Flags are stored as "1" or "0"; any other text, including an empty value,
                    // reads as false.
                    si.cert_bSavePort = tSavePort.Equals("1") ? true : false;
                    string temp = string.Empty;
                    temp = IniSetting.GetSetting(i.ToString() + "_Printer", "cert_bSavePass", gPrinterSettingFile);
                    si.cert_bSavePass = temp.Equals("1") ? true : false;

                    // A record with a MAC but neither address also ends the load instead of being
                    // skipped. Example: if section 1 has a MAC and no ipv4 or ipv6 address, only
                    // section 0 is loaded even when section 2 is complete.
                    if (si.ipv4Address.Length == 0 && si.ipv6Address.Length == 0)
                        break;

                    // Every entry loaded from the store is marked as already added.
                    si.status = AddStatus.ALREADY_ADDED;

                    gPrinterList.Add(si);

                    i++;
                } while (true);

                // The plain copy is removed here on the success path only; the early returns above
                // do not reach this line.
                if (File.Exists(gPrinterSettingFile))
                    File.Delete(gPrinterSettingFile);
            }
            catch
            {
                return false;
            }
            return true;
        }

        //---------------------------------------------------
        public static bool SearchPrinterInformation()
        {
            // The Address parameter is used when it is non-empty; only when it is null or empty is
            // the PrinterName parameter resolved to an address through the native lookup. The text
            // is then validated, split into host and port into the shared fields, and handed to
            // GetPrinterSettingInfo. Returns true only when that query succeeds and the result has
            // an IPv4 or IPv6 address.
            string address = GetParameter.Address;

            if (!string.IsNullOrEmpty(address))
            {
                // Surrounding spaces are trimmed; an address made only of spaces becomes empty
                // before validation.
                address = address.Trim();
                if (address.Length == 0)
                {
                    address = "";
                }
            }
            else if (!string.IsNullOrEmpty(GetParameter.PrinterName))
            {
                // If the native lookup returns false the address stays null or empty and goes to
                // validation that way.
                StringBuilder buf = new StringBuilder(MIB_MAX_STRING_SIZE + 100);
                if (NativeMethods.PiGetIpAddress(GetParameter.PrinterName, buf))
                {
                    address = buf.ToString();
                }
            }

            string ipv4 = "";
            string ipv6 = "";
            // The branch below treats a non-empty ipv4 or ipv6 output as an IP literal and
            // anything else as a name that may end in ":port".
            if (!Utilities.IsValidPrinterAddress(address, out ipv4, out ipv6))
            {
                System.Diagnostics.Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "Address parameter is invalid.");
                return false;
            }

            // Both shared fields are reset before parsing, so when ParseHostPort returns null the
            // name stays empty and GetPrinterSettingInfo then rejects it in its own validation.
            gThreadGetPrinterInfo_Name = String.Empty;
            gThreadGetPrinterInfo_Port = String.Empty;

            // xử lý port và address
            if (ipv4 != "" || ipv6 != "")
            {
                IPEndPoint ep = Utilities.ParseHostPort(address);
                if (ep != null)
                {
                    gThreadGetPrinterInfo_Name = ep.Address.ToString();
                    // A port of 0 from ParseHostPort means none was given and is stored as null.
                    gThreadGetPrinterInfo_Port = (ep.Port != 0) ? ep.Port.ToString() : null;
                }
            }
            else
            {
                string s = address;
                // For a name, the text after the last colon is the port: "printer01:9100" gives
                // name "printer01" and port "9100"; with no colon the whole text is the name and
                // the port is null. The port text is not checked here.
                int pos = s.LastIndexOf(':');
                gThreadGetPrinterInfo_Name = (pos >= 0) ? s.Remove(pos) : s;
                gThreadGetPrinterInfo_Port = (pos >= 0) ? s.Remove(0, pos + 1) : null; 
            }
            // GetPrinterSettingInfo reads gThreadGetPrinterInfo_Name and
            // gThreadGetPrinterInfo_Port and publishes its answer in gPrinterSetting, which the
            // check below reads.
            if (!GetPrinterSettingInfo())
            {
                return false;
            }

            // Get successfully, but can't get any information of the printer?
            if (String.IsNullOrEmpty(gPrinterSetting.ipv4Address) && String.IsNullOrEmpty(gPrinterSetting.ipv6Address))
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Resolves gThreadGetPrinterInfo_Name to an address, queries the printer over SNMP and
        /// stores the answer in gPrinterSetting. Credentials are tried in order: those stored under
        /// the same printer name, else the app default community; then those stored under the same
        /// address; then whatever the user enters in DlgSetSNMP, repeated until a query returns
        /// non-zero. A native result of 0 is a failed query. Returns false only when no usable
        /// address exists; a declined prompt goes to MainForm.DisplayMessage and MainForm.QuitApp.
        /// </summary>
        private static bool GetPrinterSettingInfo()
        {
            string ipv4 = "";
            string ipv6 = "";
            // The name is validated again because it may be the empty name left by a failed parse
            // in SearchPrinterInformation.
            if (!Utilities.IsValidPrinterAddress(gThreadGetPrinterInfo_Name, out ipv4, out ipv6))
            {
                System.Diagnostics.Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "Invalid Printer Address: " + gThreadGetPrinterInfo_Name);
                return false;
            }

            IPAddress address = null;
            // Whenever ipv4 is still empty, including for an IPv6 literal, the name goes through
            // Dns.GetHostAddresses. An IPv4 result is preferred; only when none is returned is the
            // first non-null address taken as ipv6.
            if (ipv4.Length == 0)
            {
                try
                {
                    IPAddress[] addresses = Dns.GetHostAddresses(gThreadGetPrinterInfo_Name);
                    foreach (IPAddress a in addresses)
                    {
                        if ((a != null) && (a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork))
                        {
                            address = a;
                            ipv4 = address.ToString();
                            break;
                        }
                    }
                    if (address == null)
                    {
                        foreach (IPAddress a in addresses)
                        {
                            if (a != null)
                            {
                                address = a;
                                ipv6 = address.ToString();
                                break;
                            }
                        }
                    }
                }
                catch (ArgumentException ex)
                {
                    Trace.WriteLine("GetHostAddresses fail: " + ex.Message);
                    address = null;
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    Trace.WriteLine("GetHostAddresses fail: " + ex.Message);
                    address = null;
                }
            }
            if ((ipv4.Length == 0) && (ipv6.Length == 0))
            {
                System.Diagnostics.Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "Invalid Printer Address");
                return false;
            }

            // All queries below write into these same six buffers, and whatever they hold after
            // the last query becomes the result fields.
            StringBuilder sMacAddress = new StringBuilder(MIB_MAX_STRING_SIZE + 100);
            StringBuilder sOID = new StringBuilder(MIB_MAX_STRING_SIZE + 100);
            StringBuilder sDescr = new StringBuilder(MIB_MAX_STRING_SIZE + 100);
            StringBuilder sName = new StringBuilder(MIB_MAX_STRING_SIZE + 100);
            StringBuilder sLocation = new StringBuilder(MIB_MAX_STRING_SIZE + 100);
            StringBuilder sHrDeviceDescr = new StringBuilder(MIB_MAX_STRING_SIZE + 100);

            // IPv4 is preferred when both are known; every SNMP query in this method, including
            // those in the dialog loop, targets this single address.
            var dest = (ipv4.Length > 0) ? ipv4 : ipv6;
            int result = -1;
            string existingMib = string.Empty;
            string existingUserName = string.Empty;
            string existingPrivacyPass = string.Empty;
            string existingAuthenticationPass = string.Empty;
            string existingAuthenticationAlgorithm = string.Empty;
            string existingPrivacyAlgorithm = string.Empty;
            string existingSNMPCommunity = string.Empty;
            string existingPort = string.Empty;
            // Receives the section number of the stored entry that matched. It stays -1 when
            // nothing matched.
            int check = -1;
            // Set by the name lookup; with no PrinterName parameter it stays false and the default
            // community is tried first.
            bool isExitPrinterInfo = false;

            // Reset before any query so the dialog loop below records credentials into a clean
            // result.
            gThreadGetPrinterInfo_Result = new PRINT_SETTING();

            // The lookup by name runs only when a PrinterName parameter was given; it reads the
            // plain copy that InitSettingParameter decoded before calling
            // SearchPrinterInformation.
            if (Directory.Exists(AppSetting.gsAppDataFolder) && !string.IsNullOrEmpty(GetParameter.PrinterName))
                isExitPrinterInfo = CheckPrinterDataExit(ref existingMib, ref check, ref existingSNMPCommunity, ref existingUserName, ref existingPrivacyPass,
                                                            ref existingAuthenticationPass, ref existingAuthenticationAlgorithm, ref existingPrivacyAlgorithm);
            
            // Stored v2 credentials are used when the name matched and the stored community is
            // non-empty. Setting EnableSNMPv2 also lets WriteAllSettingToINI write mibCommunity
            // later when IsRemember is on.
            if (!string.IsNullOrEmpty(existingMib) && isExitPrinterInfo != false && existingSNMPCommunity == "v2")
            {
                DlgSetSNMP.EnableSNMPv2 = true; // When Exitst 

                result = NativeMethods.Printer_GetInfo_From_Address(
                                dest,
                                existingMib,
                                sMacAddress,
                                sOID,
                                sDescr,
                                sName,
                                sLocation,
                                sHrDeviceDescr,
                                null);
            }

            else if (isExitPrinterInfo && existingSNMPCommunity == "v3" && !string.IsNullOrEmpty(existingUserName) && !string.IsNullOrEmpty(existingPrivacyPass) && !string.IsNullOrEmpty(existingAuthenticationPass))
            {
                // Stored v3 credentials need a user name and both passwords; the two algorithms
                // may be empty. EnableSNMPv3 also makes the dialog loop open in v3 mode and lets
                // WriteAllSettingToINI write the v3 keys when IsRemember is on.
                DlgSetSNMP.EnableSNMPv3 = true;
                result = NativeMethods.PiGetInfoFromAddressSNMPv3(
                     dest,
                     existingUserName,
                     existingAuthenticationPass,
                     existingPrivacyPass,
                     existingAuthenticationAlgorithm,
                     existingPrivacyAlgorithm,
                     sMacAddress,
                     sOID,
                     sDescr,
                     sName,
                     sLocation,
                     sHrDeviceDescr,
                     null);
            }
            else
            {
                // Every other case, including a name match whose stored record lacks credentials
                // or has another SNMPCommunity value, tries the app-wide default community.
                result = NativeMethods.Printer_GetInfo_From_Address(
                              dest,
                              AppSetting.gAppSetting.mibCommunity,
                              sMacAddress,
                              sOID,
                              sDescr,
                              sName,
                              sLocation,
                              sHrDeviceDescr,
                              null);
            }

            // Zero means the first query failed; the fallback below looks up stored records by
            // address instead of by printer name.
            if (result == 0)
            {
                string srcAddress = string.Empty;

                // The fallback lookup uses the Address parameter without its port, or the
                // address the printer name resolves to. It matches only if that text equals a
                // stored address exactly.
                if (string.IsNullOrEmpty(GetParameter.PrinterName))
                {
                    // Without a PrinterName parameter, the host part parsed by
                    // SearchPrinterInformation is used as the lookup key.
                    srcAddress = gThreadGetPrinterInfo_Name;
                }
                else
                {
                    StringBuilder buf = new StringBuilder(MIB_MAX_STRING_SIZE + 100);
                    bool bRes = NativeMethods.PiGetIpAddress(GetParameter.PrinterName, buf);
                    if (bRes)
                    {
                        srcAddress = buf.ToString();
                    }
                }

                if (!string.IsNullOrEmpty(srcAddress))
                {
                    // A match overwrites the existing* values and check with the matched section,
                    // and also fills existingPort, which later takes precedence over the port
                    // parsed from the parameter.
                    bool result2 = CheckPrinterDataExitByAddress(srcAddress, ref existingMib, ref check, ref existingSNMPCommunity, ref existingUserName, ref existingPrivacyPass,
                                                             ref existingAuthenticationPass, ref existingAuthenticationAlgorithm, ref existingPrivacyAlgorithm, ref existingPort);
                    if (result2)
                    {                        
                        // Only a v2 record with a community or a v3 record with user name and both
                        // passwords causes a retry; any other match leaves result at 0 and moves
                        // on to the prompt.
                        if (!string.IsNullOrEmpty(existingMib) && existingSNMPCommunity == "v2")
                        {
                            result = NativeMethods.Printer_GetInfo_From_Address(
                                    dest,
                                    existingMib,
                                    sMacAddress,
                                    sOID,
                                    sDescr,
                                    sName,
                                    sLocation,
                                    sHrDeviceDescr,
                                    null);
                        }
                        else if (existingSNMPCommunity == "v3" && !string.IsNullOrEmpty(existingUserName) && !string.IsNullOrEmpty(existingPrivacyPass) && !string.IsNullOrEmpty(existingAuthenticationPass))
                        {
                            result = NativeMethods.PiGetInfoFromAddressSNMPv3(
                     dest,
                     existingUserName,
                     existingAuthenticationPass,
                     existingPrivacyPass,
                     existingAuthenticationAlgorithm,
                     existingPrivacyAlgorithm,
                     sMacAddress,
                     sOID,
                     sDescr,
                     sName,
                     sLocation,
                     sHrDeviceDescr,
                     null);
                        }
                    }
                }

                // Still failing: the user is asked whether to enter SNMP settings. OK starts a
                // loop that shows DlgSetSNMP again after every failed query until one returns
                // non-zero; Cancel goes to the error message and MainForm.QuitApp.
                if (result == 0)
                {
                    DlgMessageBox msgForm = new DlgMessageBox();
                    if (DlgMessageBox.Show(Localize.GetLocalize("MSG_CONNECT_USING_SNMP_FAIL"), DlgMessageBox.enumMessageButton.OKDefaultCancel, Parent) == DialogResult.OK)
                    {
                        while (result == 0)
                        {

                            DlgSetSNMP dlgSetSNMP;

                            // The dialog type follows DlgSetSNMP.EnableSNMPv3 in every branch: v3
                            // when the flag is set, v2 otherwise.
                            if (AppSetting.IsEnableSNMPv3)
                            {
                                if (DlgSetSNMP.EnableSNMPv3)
                                {
                                    dlgSetSNMP = new DlgSetSNMP(Parent, DlgSetSNMP.TypeInputDialog.SNMPv3);
                                }
                                else
                                {
                                    dlgSetSNMP = new DlgSetSNMP(Parent, DlgSetSNMP.TypeInputDialog.SNMPv2);
                                }
                            }
                            else if (DlgSetSNMP.EnableSNMPv3)
                            {
                                dlgSetSNMP = new DlgSetSNMP(Parent, DlgSetSNMP.TypeInputDialog.SNMPv3);
                            }
                            else
                            {
                                dlgSetSNMP = new DlgSetSNMP(Parent, DlgSetSNMP.TypeInputDialog.SNMPv2);
                            }

                            // The dialog receives the resolved addresses; the query itself still
                            // goes to dest.
                            dlgSetSNMP.ipv4 = ipv4;
                            dlgSetSNMP.ipv6 = ipv6;

                            if (dlgSetSNMP.ShowDialog() == DialogResult.OK)
                            {
                                // The flag is read again after the dialog closes, so a change made
                                // while it was open decides which query runs.
                                if (DlgSetSNMP.EnableSNMPv3)
                                {
                                    result = NativeMethods.PiGetInfoFromAddressSNMPv3(dest,
                                                                                        DlgSetSNMP.UserName,
                                                                                        DlgSetSNMP.PasswordAuthentication,
                                                                                        DlgSetSNMP.PasswordPolicy,
                                                                                        DlgSetSNMP.AuthenticationAlgori,
                                                                                        DlgSetSNMP.PrivacyAlgori,
                                                                                        sMacAddress,
                                                                                        sOID,
                                                                                        sDescr,
                                                                                        sName,
                                                                                        sLocation,
                                                                                        sHrDeviceDescr,
                                                                                        null);
                                    // On success the v3 user name and both passwords are copied
                                    // into the result here; the algorithms are copied later from
                                    // the dialog's static fields.
                                    if (result == 1)
                                    {
                                        gThreadGetPrinterInfo_Result.SNMPCommunity = "v3";
                                        gThreadGetPrinterInfo_Result.v3UserName = DlgSetSNMP.UserName;
                                        gThreadGetPrinterInfo_Result.v3AuthenticationPassWord = DlgSetSNMP.PasswordAuthentication;
                                        gThreadGetPrinterInfo_Result.v3PrivacyPassWord = DlgSetSNMP.PasswordPolicy;
                                    }
                                }
                                else
                                {
                                    // Setting EnableSNMPv2 before the query lets
                                    // WriteAllSettingToINI include mibCommunity in later saves
                                    // when IsRemember is on.
                                    DlgSetSNMP.EnableSNMPv2 = true;
                                    result = NativeMethods.Printer_GetInfo_From_Address(dest,
                                                                                        DlgSetSNMP.CommunityName,
                                                                                        sMacAddress,
                                                                                        sOID,
                                                                                        sDescr,
                                                                                        sName,
                                                                                        sLocation,
                                                                                        sHrDeviceDescr,
                                                                                        null);
                                    if (result == 1)
                                    {
                                        gThreadGetPrinterInfo_Result.SNMPCommunity = "v2";
                                        // check holds the section number matched by name or
                                        // address. The list entry at that position is cloned,
                                        // given the MAC just read and, with IsRemember, the new
                                        // community, and written back through Replace, which saves
                                        // the whole store. This relies on list position and
                                        // section number matching, as they do when InitSetting
                                        // loaded every section.
                                        if (gPrinterList.Count > 0 && check >= 0)
                                        {
                                            //Sửa thông tin của list
                                            PRINT_SETTING psetting = gPrinterList[check].Clone();
                                            if (DlgSetSNMP.IsRemember)
                                            {
                                                psetting.mibCommunity = DlgSetSNMP.CommunityName;
                                            }
                                            psetting.macAddress = sMacAddress.ToString();

                                            if (check >= 0)
                                            {
                                                PrinterData.Replace(psetting, check);
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Cancelling the SNMP dialog shows the start-with-parameters error
                                // and asks the app to quit.
                                MainForm.DisplayMessage(APP_ERROR.APP_ERR_START_USING_PARAMS_FAIL, false);
                                MainForm.QuitApp();
                            }
                        }
                    }
                    else
                    {
                        MainForm.DisplayMessage(APP_ERROR.APP_ERR_START_USING_PARAMS_FAIL, false);
                        MainForm.QuitApp();
                    }
                }
            }


            // From here the result is built on every path that got past the address checks, from
            // whatever the buffers hold after the last query.
            gThreadGetPrinterInfo_Result.macAddress = sMacAddress.ToString();
            gThreadGetPrinterInfo_Result.sysOID = sOID.ToString();
            gThreadGetPrinterInfo_Result.sysDescr = sDescr.ToString();
            gThreadGetPrinterInfo_Result.sysName = sName.ToString();
            gThreadGetPrinterInfo_Result.sysLocation = sLocation.ToString();
            gThreadGetPrinterInfo_Result.hrDeviceDescr = sHrDeviceDescr.ToString();
            gThreadGetPrinterInfo_Result.ipv4Address = ipv4.ToString();
            gThreadGetPrinterInfo_Result.ipv6Address = ipv6.ToString();
            // A port found with a stored address match wins over the port parsed from the
            // parameter, which may be null.
            if (!string.IsNullOrEmpty(existingPort))
            {
                gThreadGetPrinterInfo_Result.port = existingPort;
            }
            else
            {
                gThreadGetPrinterInfo_Result.port = gThreadGetPrinterInfo_Port;
            }
            // Certificate values are never taken from the query; they start empty and
            // cert_bSavePass false.
            gThreadGetPrinterInfo_Result.cert_id = "";
            gThreadGetPrinterInfo_Result.cert_pass = "";
            gThreadGetPrinterInfo_Result.cert_bSavePass = false;
            // Community priority: a non-empty value in the static DlgSetSNMP.CommunityName, which
            // may be left from an earlier dialog in the same process, then the stored community,
            // then the app default.
            if (!string.IsNullOrEmpty(DlgSetSNMP.CommunityName))
            {
                gThreadGetPrinterInfo_Result.mibCommunity = DlgSetSNMP.CommunityName;
            }
            else if (!string.IsNullOrEmpty(existingMib))
            {
                gThreadGetPrinterInfo_Result.mibCommunity = existingMib;
            }
            else
            {
                gThreadGetPrinterInfo_Result.mibCommunity = AppSetting.gAppSetting.mibCommunity;
            }

            // Dialog v3 values are copied only when a user name is present, and each field only
            // when non-empty, so an empty dialog field keeps the value the result already had.
            if (!string.IsNullOrEmpty(DlgSetSNMP.UserName))
            {
                gThreadGetPrinterInfo_Result.v3UserName = DlgSetSNMP.UserName;

                if (!string.IsNullOrEmpty(DlgSetSNMP.PasswordAuthentication))
                {
                    gThreadGetPrinterInfo_Result.v3AuthenticationPassWord = DlgSetSNMP.PasswordAuthentication;
                }

                if (!string.IsNullOrEmpty(DlgSetSNMP.PasswordPolicy))
                {
                    gThreadGetPrinterInfo_Result.v3PrivacyPassWord = DlgSetSNMP.PasswordPolicy;
                }

                if (!string.IsNullOrEmpty(DlgSetSNMP.AuthenticationAlgori))
                {
                    gThreadGetPrinterInfo_Result.v3AuthenticationAlgorithm = DlgSetSNMP.AuthenticationAlgori;
                }

                if (!string.IsNullOrEmpty(DlgSetSNMP.PrivacyAlgori))
                {
                    gThreadGetPrinterInfo_Result.v3PrivacyAlgorithm = DlgSetSNMP.PrivacyAlgori;
                }

            }

            // The model comes from the PrinterModel parameter, else from the sysName the printer
            // reported.
            if (!string.IsNullOrEmpty(GetParameter.PrinterModel))
            {
                gThreadGetPrinterInfo_Result.printerModel = GetParameter.PrinterModel;
            }
            else
            {
                gThreadGetPrinterInfo_Result.printerModel = sName.ToString();
            }

            // printerName is set only from the parameter; without one it keeps the default of the
            // freshly created result.
            if (!string.IsNullOrEmpty(GetParameter.PrinterName))
            {
                gThreadGetPrinterInfo_Result.printerName = GetParameter.PrinterName;
            }

            // The finished result becomes the current printer that SearchPrinterInformation and
            // InitSettingParameter read next.
            gPrinterSetting = gThreadGetPrinterInfo_Result;

            return true;
        }

        /// <summary>
        /// Scans sections from 0_Printer for the first whose printerName equals the PrinterName
        /// parameter with exact, case-sensitive string comparison. On a match it fills
        /// SNMPCommunity, plus mibExit for "v2" or the five v3 values for "v3", sets index to the
        /// section number and returns true; values it does not read keep what the caller passed.
        /// Section 0 is always checked, later ones only while the next section has a non-empty
        /// macAddress.
        /// </summary>
        private static bool CheckPrinterDataExit(ref string mibExit, ref int index, ref string SNMPCommunity, ref string exitUserName,
                                                 ref string exitPrivacyPass, ref string exitAuthenticationPass,
                                                 ref string exitAuthenticationAlgorithm, ref string exitPrivacyAlgorithm)
        {
            string printerName = GetParameter.PrinterName;
            int k = 0;
            bool result = false;

            do
            {
                string tempPrinterName = IniSetting.GetSetting(k.ToString() + "_Printer", "printerName", gPrinterSettingFile);
                if (tempPrinterName == printerName)
                {
                    SNMPCommunity = IniSetting.GetSetting(k.ToString() + "_Printer", "SNMPCommunity", gPrinterSettingFile);
                    if (SNMPCommunity == "v2")
                    {
                        mibExit = IniSetting.GetSetting(k.ToString() + "_Printer", "mibCommunity", gPrinterSettingFile);
                    }
                    else if (SNMPCommunity == "v3")
                    {
                        exitUserName = IniSetting.GetSetting(k.ToString() + "_Printer", "v3UserName", gPrinterSettingFile);
                        exitPrivacyPass = IniSetting.GetSetting(k.ToString() + "_Printer", "v3PrivacyPassWord", gPrinterSettingFile);
                        exitAuthenticationPass = IniSetting.GetSetting(k.ToString() + "_Printer", "v3AuthenticationPassWord", gPrinterSettingFile);
                        exitAuthenticationAlgorithm = IniSetting.GetSetting(k.ToString() + "_Printer", "v3AuthenticationAlgorithm", gPrinterSettingFile);
                        exitPrivacyAlgorithm = IniSetting.GetSetting(k.ToString() + "_Printer", "v3PrivacyAlgorithm", gPrinterSettingFile);
                    }
                    index = k;
                    result = true;
                    break;
                }
                k++;
            } while (IniSetting.GetSetting(k.ToString() + "_Printer", "macAddress", gPrinterSettingFile) != string.Empty);

            return result;
        }

        /// <summary>
        /// Same scan as CheckPrinterDataExit, but each section is keyed by its stored IPv4 address,
        /// or its IPv6 address when IPv4 is empty, and compared with address by ordinal equality,
        /// so both must be written the same way. A match also returns the stored port through
        /// exitPort.
        /// </summary>
        private static bool CheckPrinterDataExitByAddress(string address, ref string mibExit, ref int index, ref string SNMPCommunity, ref string exitUserName,
                                                 ref string exitPrivacyPass, ref string exitAuthenticationPass,
                                                 ref string exitAuthenticationAlgorithm, ref string exitPrivacyAlgorithm, ref string exitPort)
        {
            string tempAddress = string.Empty;
            int k = 0;
            bool result = false;

            do
            {
                string ipv4Address = IniSetting.GetSetting(k.ToString() + "_Printer", "ipv4Address", gPrinterSettingFile);
                string ipv6Address = IniSetting.GetSetting(k.ToString() + "_Printer", "ipv6Address", gPrinterSettingFile);

                if (!string.IsNullOrEmpty(ipv4Address))
                {
                    tempAddress = ipv4Address;
                }
                else if (!string.IsNullOrEmpty(ipv6Address))
                {
                    tempAddress = ipv6Address;
                }

                if (address.Equals(tempAddress))
                {
                    SNMPCommunity = IniSetting.GetSetting(k.ToString() + "_Printer", "SNMPCommunity", gPrinterSettingFile);
                    if (SNMPCommunity == "v2")
                    {
                        mibExit = IniSetting.GetSetting(k.ToString() + "_Printer", "mibCommunity", gPrinterSettingFile);
                    }
                    else if (SNMPCommunity == "v3")
                    {
                        exitUserName = IniSetting.GetSetting(k.ToString() + "_Printer", "v3UserName", gPrinterSettingFile);
                        exitPrivacyPass = IniSetting.GetSetting(k.ToString() + "_Printer", "v3PrivacyPassWord", gPrinterSettingFile);
                        exitAuthenticationPass = IniSetting.GetSetting(k.ToString() + "_Printer", "v3AuthenticationPassWord", gPrinterSettingFile);
                        exitAuthenticationAlgorithm = IniSetting.GetSetting(k.ToString() + "_Printer", "v3AuthenticationAlgorithm", gPrinterSettingFile);
                        exitPrivacyAlgorithm = IniSetting.GetSetting(k.ToString() + "_Printer", "v3PrivacyAlgorithm", gPrinterSettingFile);
                    }

                    exitPort = IniSetting.GetSetting(k.ToString() + "_Printer", "port", gPrinterSettingFile);
                    index = k;
                    result = true;
                    break;
                }
                k++;
            } while (IniSetting.GetSetting(k.ToString() + "_Printer", "macAddress", gPrinterSettingFile) != string.Empty);

            return result;
        }

        /// <summary>
        /// Sets up the current printer from command parameters: makes sure an encoded store exists,
        /// creating one if needed, decodes it, queries the printer through
        /// SearchPrinterInformation, then merges in values from the stored section with the same
        /// printer name. Returns false when the folder is missing, the store cannot be created or
        /// decoded, the search fails, the printer reports no sysOID, or an exception occurs. The
        /// finally block deletes the plain copy on every exit from the try.
        /// </summary>
        public static bool InitSettingParameter()
        {
            System.Diagnostics.Trace.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().Name + ": Start InitSettingParameter");
            // check folder store data
            if (!Directory.Exists(AppSetting.gsAppDataFolder)) return false;

            gPrinterSettingEncode = AppSetting.gsAppDataFolder + _SETTING_FILE_ENCODE;
            gPrinterSettingFile = AppSetting.gsAppDataFolder + _SETTING_FILE;
            if (!File.Exists(gPrinterSettingEncode))
            {
                if (!Common.Utilities.CreatePrinterSettingFile(gPrinterSettingEncode))
                {
                    System.Diagnostics.Trace.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().Name + ": Can not create " + gPrinterSettingEncode);
                    return false;
                }
            }

            try
            {
                // decode file xml encode
                int result = NativeMethods.DecodeXMLFile(gPrinterSettingEncode, gPrinterSettingFile);
                // Returning here still runs the finally block below, which removes any plain copy.
                if (result == 0)
                    return false;

                // read and Setting all value handling
                PRINT_SETTING si = new PRINT_SETTING();

                // get device description
                si.sysDescr = GetParameter.PrinterModel;

                // si starts from the parameters; its addresses come from the search result and
                // most other fields are filled only when a stored section matches.
                if (!string.IsNullOrEmpty(GetParameter.PrinterName))
                {
                    si.sysName = GetParameter.PrinterName;
                }
                si.printerModel = GetParameter.PrinterModel;
                si.printerName = GetParameter.PrinterName;
                // SearchPrinterInformation sets gPrinterSetting and needs the plain copy decoded
                // above for its lookups by name and address.
                bool isExitPrinterInfo = SearchPrinterInformation();
                if (!isExitPrinterInfo)
                {
                    System.Diagnostics.Trace.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().Name + " : Can not search information of input Printer.");
                    return false;
                }

                si.ipv4Address = gPrinterSetting.ipv4Address;
                si.ipv6Address = gPrinterSetting.ipv6Address;
                // Scans sections while the next one has a MAC, counting the sections that have a
                // printer name. The first whose name equals gPrinterSetting.printerName is merged
                // into si, which then replaces gPrinterSetting.
                int index = 0;
                int printerNameCount = 0;
                bool check = true;
                do
                {
                    string tempPrinterName = IniSetting.GetSetting(index.ToString() + "_Printer", "printerName", gPrinterSettingFile);
                    if (!string.IsNullOrEmpty(tempPrinterName))
                    {
                        printerNameCount++;
                        if (tempPrinterName == gPrinterSetting.printerName)
                        {
                            si.macAddress = IniSetting.GetSetting(index.ToString() + "_Printer", "macAddress", gPrinterSettingFile);
                            si.sysOID = IniSetting.GetSetting(index.ToString() + "_Printer", "sysOID", gPrinterSettingFile);
                            si.sysLocation = IniSetting.GetSetting(index.ToString() + "_Printer", "sysLocation", gPrinterSettingFile);
                            si.hrDeviceDescr = IniSetting.GetSetting(index.ToString() + "_Printer", "hrDeviceDescr", gPrinterSettingFile);
                            si.sysName = IniSetting.GetSetting(index.ToString() + "_Printer", "sysName", gPrinterSettingFile);

                            si.cert_id = IniSetting.GetSetting(index.ToString() + "_Printer", "cert_id", gPrinterSettingFile);
                            si.cert_pass = IniSetting.GetSetting(index.ToString() + "_Printer", "cert_pass", gPrinterSettingFile);
                            si.port = IniSetting.GetSetting(index.ToString() + "_Printer", "port", gPrinterSettingFile);
                            // A non-empty community from the dialog wins whether or not IsRemember
                            // is set, then the stored community; when both are empty si keeps its
                            // default.
                            if (!string.IsNullOrEmpty(DlgSetSNMP.CommunityName) && DlgSetSNMP.IsRemember) {
                                si.mibCommunity = DlgSetSNMP.CommunityName;
                            }else if(!string.IsNullOrEmpty(DlgSetSNMP.CommunityName)) {
                                si.mibCommunity = DlgSetSNMP.CommunityName;                            
                            }else if(!string.IsNullOrEmpty(IniSetting.GetSetting(index.ToString() + "_Printer", "mibCommunity", gPrinterSettingFile))) {
                                si.mibCommunity = IniSetting.GetSetting(index.ToString() + "_Printer", "mibCommunity", gPrinterSettingFile);                             
                            }

                            string temp = string.Empty;
                            temp = IniSetting.GetSetting(index.ToString() + "_Printer", "cert_bSavePass", gPrinterSettingFile);
                            si.cert_bSavePass = temp.Equals("1") ? true : false;
                            temp = IniSetting.GetSetting(index.ToString() + "_Printer", "cert_bSavePort", gPrinterSettingFile);
                            si.cert_bSavePort = temp.Equals("1") ? true : false;

                            // The authentication password follows the same order: a non-empty
                            // dialog value first, then the stored one.
                            if (DlgSetSNMP.IsRemember && !string.IsNullOrEmpty(DlgSetSNMP.PasswordAuthentication))
                            {
                                si.v3AuthenticationPassWord = DlgSetSNMP.PasswordAuthentication;
                            }
                            else if (!string.IsNullOrEmpty(DlgSetSNMP.PasswordAuthentication))
                            {
                                si.v3AuthenticationPassWord = DlgSetSNMP.PasswordAuthentication;
                            }
                            else if (!string.IsNullOrEmpty(IniSetting.GetSetting(index.ToString() + "_Printer", "v3AuthenticationPassWord", gPrinterSettingFile)))
                            {
                                si.v3AuthenticationPassWord = IniSetting.GetSetting(index.ToString() + "_Printer", "v3AuthenticationPassWord", gPrinterSettingFile);
                            }
                            
                            // For the privacy password, user name and both algorithms the order
                            // differs: a remembered non-empty dialog value, then the stored value,
                            // then the dialog value even if empty. Example: IsRemember false,
                            // dialog user "u1" and stored user "u0" give "u0".
                            if (DlgSetSNMP.IsRemember && !string.IsNullOrEmpty(DlgSetSNMP.PasswordPolicy))
                            {
                                si.v3PrivacyPassWord = DlgSetSNMP.PasswordPolicy;
                            }
                            else if (!string.IsNullOrEmpty(IniSetting.GetSetting(index.ToString() + "_Printer", "v3PrivacyPassWord", gPrinterSettingFile)))
                            {
                                si.v3PrivacyPassWord = si.v3PrivacyPassWord = IniSetting.GetSetting(index.ToString() + "_Printer", "v3PrivacyPassWord", gPrinterSettingFile);
                            }
                            else
                            {
                                si.v3PrivacyPassWord = DlgSetSNMP.PasswordPolicy;
                            }

                            if (DlgSetSNMP.IsRemember && !string.IsNullOrEmpty(DlgSetSNMP.UserName))
                            {
                                si.v3UserName = DlgSetSNMP.UserName;
                            }
                            else if (!string.IsNullOrEmpty(IniSetting.GetSetting(index.ToString() + "_Printer", "v3UserName", gPrinterSettingFile)))
                            {
                                si.v3UserName = IniSetting.GetSetting(index.ToString() + "_Printer", "v3UserName", gPrinterSettingFile);
                            }
                            else
                            {
                                si.v3UserName = DlgSetSNMP.UserName;
                            }

                            if (DlgSetSNMP.IsRemember && !string.IsNullOrEmpty(DlgSetSNMP.AuthenticationAlgori))
                            {
                                si.v3AuthenticationAlgorithm = DlgSetSNMP.AuthenticationAlgori;
                            }
                            else if (!string.IsNullOrEmpty(IniSetting.GetSetting(index.ToString() + "_Printer", "v3AuthenticationAlgorithm", gPrinterSettingFile)))
                            {
                                si.v3AuthenticationAlgorithm = IniSetting.GetSetting(index.ToString() + "_Printer", "v3AuthenticationAlgorithm", gPrinterSettingFile);
                            }
                            else
                            {
                                si.v3AuthenticationAlgorithm = DlgSetSNMP.AuthenticationAlgori;
                            }

                            if (DlgSetSNMP.IsRemember && !string.IsNullOrEmpty(DlgSetSNMP.PrivacyAlgori))
                            {
                                si.v3PrivacyAlgorithm = DlgSetSNMP.PrivacyAlgori;
                            }
                            else if (!string.IsNullOrEmpty(IniSetting.GetSetting(index.ToString() + "_Printer", "v3PrivacyAlgorithm", gPrinterSettingFile)))
                            {
                                si.v3PrivacyAlgorithm = IniSetting.GetSetting(index.ToString() + "_Printer", "v3PrivacyAlgorithm", gPrinterSettingFile);
                            }
                            else
                            {
                                si.v3PrivacyAlgorithm = DlgSetSNMP.PrivacyAlgori;

                            }

                            // A model given as a parameter wins over the stored one.
                            if (!string.IsNullOrEmpty(GetParameter.PrinterModel))
                            {
                                si.printerModel = GetParameter.PrinterModel;
                            }
                            else
                            {
                                si.printerModel = IniSetting.GetSetting(index.ToString() + "_Printer", "printerModel", gPrinterSettingFile);
                            }

                            si.printerName = IniSetting.GetSetting(index.ToString() + "_Printer", "printerName", gPrinterSettingFile);
                            si.SNMPCommunity = IniSetting.GetSetting(index.ToString() + "_Printer", "SNMPCommunity", gPrinterSettingFile);

                            // With neither address set the merge is dropped: gPrinterSetting stays
                            // the search result and check stays true.
                            if (si.ipv4Address.Length == 0 && si.ipv6Address.Length == 0)
                                break;

                            // The merged record becomes the current printer and is marked as
                            // already added; check = false records that a stored match was used.
                            gPrinterSetting = si;
                            gPrinterSetting.status = AddStatus.ALREADY_ADDED;
                            check = false;
                            break;
                        }
                    }

                    index++;
                }
                while (IniSetting.GetSetting(index.ToString() + "_Printer", "macAddress", gPrinterSettingFile) != string.Empty);

                // The search result is appended only when no stored name matched and at least one
                // section had a name, so with an empty store nothing is appended. The append is in
                // memory only; nothing in this method writes the store.
                if (check && (printerNameCount > 0))
                {
                    gPrinterList.Add(gPrinterSetting);
                    check = true;
                }

                // A printer that reported no sysOID makes the whole setup fail.
                if (string.IsNullOrEmpty(gPrinterSetting.sysOID.Trim()))
                {
                    System.Diagnostics.Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "Can not get sysOID of Printer");
                    return false;
                }

                if (File.Exists(gPrinterSettingFile))
                {
                    File.Delete(gPrinterSettingFile);

                }
            }
            catch (Exception ex)
            {
                // The exception message and stack trace go to the trace output before returning
                // false.
                System.Diagnostics.Trace.WriteLine(MethodBase.GetCurrentMethod().Name + " : " + ex.Message + "\n" + ex.StackTrace);
                return false;
            }
            finally
            {
                try
                {
                    if (File.Exists(gPrinterSettingFile))
                        File.Delete(gPrinterSettingFile);
                }
                catch (Exception) { }
            }

            return true;
        }

        /// <summary>
        /// Overwrites item's fields from section k_Printer of the plain copy, so that copy must
        /// already be decoded at gPrinterSettingFile. sysDescr, sysName, sysUptime and both
        /// addresses are not read.
        /// </summary>
        public static void AddInfo(PRINT_SETTING item, int k)
        {
            item.macAddress = IniSetting.GetSetting(k.ToString() + "_Printer", "macAddress", gPrinterSettingFile);
            item.sysOID = IniSetting.GetSetting(k.ToString() + "_Printer", "sysOID", gPrinterSettingFile);
            item.sysLocation = IniSetting.GetSetting(k.ToString() + "_Printer", "sysLocation", gPrinterSettingFile);
            item.hrDeviceDescr = IniSetting.GetSetting(k.ToString() + "_Printer", "hrDeviceDescr", gPrinterSettingFile);
            item.cert_id = IniSetting.GetSetting(k.ToString() + "_Printer", "cert_id", gPrinterSettingFile);
            item.cert_pass = IniSetting.GetSetting(k.ToString() + "_Printer", "cert_pass", gPrinterSettingFile);
            item.port = IniSetting.GetSetting(k.ToString() + "_Printer", "port", gPrinterSettingFile);
            item.mibCommunity = IniSetting.GetSetting(k.ToString() + "_Printer", "mibCommunity", gPrinterSettingFile);
            string temp = IniSetting.GetSetting(k.ToString() + "_Printer", "cert_bSavePass", gPrinterSettingFile);
            item.cert_bSavePass = temp.Equals("1") ? true : false;
            temp = IniSetting.GetSetting(k.ToString() + "_Printer", "cert_bSavePort", gPrinterSettingFile);
            item.cert_bSavePort = temp.Equals("1") ? true : false;

            item.mibCommunity = IniSetting.GetSetting(k.ToString() + "_Printer", "mibCommunity", gPrinterSettingFile);
            item.v3AuthenticationPassWord = IniSetting.GetSetting(k.ToString() + "_Printer", "v3AuthenticationPassWord", gPrinterSettingFile);
            item.v3PrivacyPassWord = IniSetting.GetSetting(k.ToString() + "_Printer", "v3PrivacyPassWord", gPrinterSettingFile);
            item.v3UserName = IniSetting.GetSetting(k.ToString() + "_Printer", "v3UserName", gPrinterSettingFile);
            item.v3PrivacyAlgorithm = IniSetting.GetSetting(k.ToString() + "_Printer", "v3PrivacyAlgorithm", gPrinterSettingFile);
            item.v3AuthenticationAlgorithm= IniSetting.GetSetting(k.ToString() + "_Printer", "v3AuthenticationAlgorithm", gPrinterSettingFile);
            item.printerModel = IniSetting.GetSetting(k.ToString() + "_Printer", "printerModel", gPrinterSettingFile);
            item.printerName = IniSetting.GetSetting(k.ToString() + "_Printer", "printerName", gPrinterSettingFile);
            item.SNMPCommunity = IniSetting.GetSetting(k.ToString() + "_Printer", "SNMPCommunity", gPrinterSettingFile);
        }

        /// <summary>
        /// Writes every entry of gPrinterList to the store: decodes the existing file into the
        /// plain copy, overwrites sections 0 to N-1, blanks any extra old sections, and encodes the
        /// copy back over the store. Returns false when the folder is missing, decoding or encoding
        /// reports 0, or an exception occurs; the finally block removes the plain copy in every
        /// case.
        /// </summary>
        public static bool WriteAllSettingToINI()
        {
            // check folder store data
            if (!Directory.Exists(AppSetting.gsAppDataFolder)) return false;

            if (!File.Exists(gPrinterSettingEncode))
            {
                Common.Utilities.CreatePrinterSettingFile(gPrinterSettingEncode);
            }

            try
            {
                // decode file xml encode
                int result = NativeMethods.DecodeXMLFile(gPrinterSettingEncode, gPrinterSettingFile);
                if (result == 0)
                    return false;

                // Counts the sections present from 0_Printer upward, stopping at the first missing
                // number.
                int i = 0;

                bool bRead = false;
                bool exists;
                while (!bRead)
                {
                    exists = IniSetting.IsSectionExists(i + "_Printer", gPrinterSettingFile);
                    if (!exists)
                    {
                        bRead = true;
                    }
                    else
                    {
                        i++;
                    }
                }

                // i becomes the larger of the section count and the list length. Example: 5 stored
                // sections and 3 entries write the entries to sections 0 to 2 and blank records to
                // 3 and 4; 2 sections and 3 entries write sections 0 to 2.
                if (gPrinterList.Count != 0 && gPrinterList.Count > i)
                {
                    i = gPrinterList.Count;
                }
                for (int k = 0; k < i; k++)
                {
                    PRINT_SETTING item;
                    if (k < gPrinterList.Count())
                    {
                        item = gPrinterList[k];
                    }
                    else
                    {
                        // Sections beyond the list are overwritten with empty values instead of
                        // being removed, so their macAddress is empty and InitSetting stops
                        // reading there.
                        item = new PRINT_SETTING();
                        item.macAddress = "";
                        item.sysOID = "";
                        item.sysDescr = "";
                        item.sysName = "";
                        item.sysLocation = "";
                        item.hrDeviceDescr = "";
                        item.sysUptime = "";
                        item.ipv4Address = "";
                        item.ipv6Address = "";
                        item.port = "";
                        item.cert_bSavePort = false;
                        item.cert_id = "";
                        item.cert_pass = "";
                        item.cert_bSavePass = false;
                        item.mibCommunity = "";
                        item.v3UserName = "";
                        item.v3PrivacyPassWord = "";
                        item.v3AuthenticationPassWord = "";
                        item.printerModel = "";
                        item.printerName = "";
                        item.v3PrivacyAlgorithm = "";
                        item.v3AuthenticationAlgorithm = "";

                    }

                    IniSetting.SetSetting(k.ToString() + "_Printer", "macAddress", item.macAddress, gPrinterSettingFile);
                    IniSetting.SetSetting(k.ToString() + "_Printer", "sysOID", item.sysOID, gPrinterSettingFile);

                    IniSetting.SetSetting(k.ToString() + "_Printer", "sysDescr", item.sysDescr, gPrinterSettingFile);
                    IniSetting.SetSetting(k.ToString() + "_Printer", "sysName", item.sysName, gPrinterSettingFile);
                    IniSetting.SetSetting(k.ToString() + "_Printer", "sysLocation", item.sysLocation, gPrinterSettingFile);
                    IniSetting.SetSetting(k.ToString() + "_Printer", "hrDeviceDescr", item.hrDeviceDescr, gPrinterSettingFile);
                    IniSetting.SetSetting(k.ToString() + "_Printer", "sysUptime", item.sysUptime, gPrinterSettingFile);

                    IniSetting.SetSetting(k.ToString() + "_Printer", "ipv4Address", item.ipv4Address, gPrinterSettingFile);
                    IniSetting.SetSetting(k.ToString() + "_Printer", "ipv6Address", item.ipv6Address, gPrinterSettingFile);

                    // The port is written only when cert_bSavePort is set; otherwise the section
                    // keeps whatever port text it had before.
                    if (item.cert_bSavePort) // cert_bSavePort
                    {
                        IniSetting.SetSetting(k.ToString() + "_Printer", "port", item.port, gPrinterSettingFile);
                    }
                    IniSetting.SetSetting(k.ToString() + "_Printer", "cert_bSavePort", item.cert_bSavePort ? "1" : "0", gPrinterSettingFile);
                    IniSetting.SetSetting(k.ToString() + "_Printer", "cert_id", item.cert_id, gPrinterSettingFile); // cert_id
                    IniSetting.SetSetting(k.ToString() + "_Printer", "cert_pass", item.cert_pass, gPrinterSettingFile); // cert_pass
                    IniSetting.SetSetting(k.ToString() + "_Printer", "cert_bSavePass", item.cert_bSavePass ? "1" : "0", gPrinterSettingFile);// cert_bSavePass

                    // Community and v3 credentials are written only when the dialog's static
                    // IsRemember flag is on together with the matching protocol flag; otherwise
                    // the section keeps its previous values for those keys.
                    if (DlgSetSNMP.IsRemember && DlgSetSNMP.EnableSNMPv2)
                    {
                        IniSetting.SetSetting(k.ToString() + "_Printer", "mibCommunity", item.mibCommunity, gPrinterSettingFile);// mibCommunity
                    }


                    if (DlgSetSNMP.IsRemember && DlgSetSNMP.EnableSNMPv3)
                    {
                        IniSetting.SetSetting(k.ToString() + "_Printer", "v3UserName", item.v3UserName, gPrinterSettingFile);// v3UserName
                        IniSetting.SetSetting(k.ToString() + "_Printer", "v3PrivacyPassWord", item.v3PrivacyPassWord, gPrinterSettingFile);// v3PrivacyPassword
                        IniSetting.SetSetting(k.ToString() + "_Printer", "v3AuthenticationPassWord", item.v3AuthenticationPassWord, gPrinterSettingFile);// v3AuthenticationPassWord
                        IniSetting.SetSetting(k.ToString() + "_Printer", "v3PrivacyAlgorithm", item.v3PrivacyAlgorithm, gPrinterSettingFile);// v3PrivacyAlgorithm
                        IniSetting.SetSetting(k.ToString() + "_Printer", "v3AuthenticationAlgorithm", item.v3AuthenticationAlgorithm, gPrinterSettingFile);// v3AuthenticationAlgorithm
                    }
                    IniSetting.SetSetting(k.ToString() + "_Printer", "printerModel", item.printerModel, gPrinterSettingFile);// printerModel
                    IniSetting.SetSetting(k.ToString() + "_Printer", "printerName", item.printerName, gPrinterSettingFile);// printerName
                    IniSetting.SetSetting(k.ToString() + "_Printer", "SNMPCommunity", item.SNMPCommunity, gPrinterSettingFile);// SNMPCommunity
                }

                // encode file xml
                int result1 = NativeMethods.EncodeXMLFile(gPrinterSettingFile, gPrinterSettingEncode);
                if (result1 == 0)
                    return false;

            }
            catch
            {
                return false;
            }
            finally
            {
                // The plain copy is deleted whether or not encoding succeeds.
                try
                {
                    if (File.Exists(gPrinterSettingFile))
                        File.Delete(gPrinterSettingFile);
                }
                catch (Exception) { }
            }

            return true;
        }

        /// <summary>
        /// Removes entry i, rewrites the store, then deletes the backup folders under
        /// Bkup\&lt;sysOID&gt;\ whose names start with the removed MAC address. An out-of-range
        /// index returns false with nothing changed. The return value reports the removal from the
        /// list; the result of the save does not affect it.
        /// </summary>
        public static bool RemoveItem(int i)
        {
            if (i < 0 || i >= gPrinterList.Count())
                return false;

            try
            {
                // MAC and OID are copied before RemoveAt because the entry is gone afterwards.
                string mac = gPrinterList[i].macAddress;
                string oid = gPrinterList[i].sysOID;

                gPrinterList.RemoveAt(i);
                WriteAllSettingToINI();

                // remove Backup
                string strPath = AppSetting.gsAppDataFolder + "\\Bkup\\" + oid + "\\";
                // An empty MAC skips the cleanup, since the pattern would then be "*" and match
                // every folder. Example: MAC "AABB" deletes each top-level folder matching
                // "AABB*"; a folder that fails to delete is skipped.
                if (mac.Length > 0 && Directory.Exists(strPath))
                {
                    string pattern = mac + "*";
                    DirectoryInfo[] dirs =
                        new DirectoryInfo(strPath).GetDirectories(pattern,
                          SearchOption.TopDirectoryOnly);
                    if (dirs != null && dirs.Count() > 0)
                    {
                        foreach (DirectoryInfo dir in dirs)
                        {
                            if (dir != null)
                                try { dir.Delete(true); }
                                catch (Exception) { }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Rejects an entry with an empty MAC or with neither address; accepted entries go to the
        /// end of the list and so to the last section on save.
        /// </summary>
        public static bool AppendItem(PRINT_SETTING item)
        {
            if (item.macAddress.Length == 0)
                return false;
            if (string.IsNullOrEmpty(item.ipv4Address) && string.IsNullOrEmpty(item.ipv6Address))
                return false;

            gPrinterList.Add(item);
            WriteAllSettingToINI();

            return true;
        }

        /// <summary>
        /// index must lie inside the list and item must have a MAC. The address test applies only
        /// when both addresses are non-null, so an item with one null address and the other empty
        /// is accepted.
        /// </summary>
        public static bool Replace(PRINT_SETTING item, int index)
        {
            if (index < 0 || index >= gPrinterList.Count())
                return false;
            if (item.macAddress.Length == 0)
                return false;
            if (item.ipv4Address != null && item.ipv6Address != null && item.ipv4Address.Length == 0 && item.ipv6Address.Length == 0)
                return false;

            gPrinterList[index] = item;
            WriteAllSettingToINI();

            return true;
        }

        /// <summary>
        /// Returns the list position of the first entry whose MAC equals the current printer's with
        /// exact, case-sensitive comparison, or -1 when the current MAC is empty, the list is empty
        /// or nothing matches.
        /// </summary>
        public static int GetPrinterIndex()
        {
            int index = -1;
            int i;
            int cnt = gPrinterList.Count;
            if (!string.IsNullOrEmpty(gPrinterSetting.macAddress) && cnt > 0)
            {
                for (i = 0; i < cnt; i++)
                {
                    if (gPrinterList[i].macAddress.Equals(gPrinterSetting.macAddress))
                    {
                        index = i;
                        break;
                    }
                }
            }
            return index;
        }
    }
}
