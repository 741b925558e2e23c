/*
 * Loads the registry configuration for the DLL that is currently running into an SwRegistry
 * object, which it exposes as Root. It reads from the 32-bit view of HKEY_LOCAL_MACHINE.
 * ReadAllRegistry must run first, because it sets the base path that ReadDllInfo then extends. The
 * walk goes from the DLL key to its software subkeys, and then to each software's package, name,
 * launch and printer-model subkeys. Single values go through ReadRegistry and key or value names
 * through GetSubRegistry; both log failures and return empty results. Each level catches its own
 * exceptions, so a missing or broken branch leaves empty strings and lists instead of failing the
 * whole load.
 */
using DLF0S001.Entity;
using Microsoft.Win32;

using System.Collections.Generic;
using System.Linq;

namespace DLF0S001.Common
{
    /// <summary>
    ///     Read, write key in registry.
    /// </summary>
    public class SoftwareDllRegistry
    {
        #region Private variables

        /// <summary>
        /// Base path that ReadDllInfo extends; it stays empty until ReadAllRegistry sets it, so
        /// ReadDllInfo must not run before that assignment.
        /// </summary>
        private string registryRoot = string.Empty;

        #endregion

        #region Public Properties

        /// <summary>
        /// ReadAllRegistry replaces this with a new object on every call. Its DllInfo holds at most
        /// one entry: the subkey whose name equals the current DLL name.
        /// </summary>
        public SwRegistry Root { get; private set; }

        #endregion

        #region Public Methods
 
        /// <summary>
        ///     Read all registry.
        /// </summary>
        /// <returns>
        ///     true if read all registry is success.
        ///     false if read all registry is failure.
        /// </returns>
        public bool ReadAllRegistry()
        {
            try
            {
                // Root is assigned before any registry read, so it is non-null even if a later
                // step throws.
                Root = new SwRegistry();
                // The trailing backslash lets ReadDllInfo append a DLL subkey name by plain
                // concatenation to form that subkey's path.
                registryRoot = "SOFTWARE\\Torritix\\Torritix Printer Hub\\SW DLL\\";
                Root.DllInfo = ReadDllInfo();
                // ReadDllInfo catches its own errors and returns an empty list, so this returns
                // true even when nothing was found; false comes only from an exception outside it.
                return true;
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///     Read dll Information default.
        /// </summary>
        /// <returns>
        ///     Return list software informations.
        ///     Return an empty list if function is wrong.
        /// </returns>
        private List<DllInfo> ReadDllInfo()
        {
            List<DllInfo> objListDll = new List<DllInfo>();
            try
            {
                // Only the subkey whose name equals this DLL's name is loaded, using an ordinal,
                // case-sensitive comparison. An empty name can match nothing, so the empty list is
                // returned at once.
                string nameDllCurrent = Utility.GetDllName();
                if (string.IsNullOrEmpty(nameDllCurrent))
                {
                    return objListDll;
                }

                // Every subkey under the root is a candidate DLL name; a missing or unreadable
                // root gives an empty sequence and so an empty result.
                var listNameDll = GetSubRegistry(registryRoot, TypeSubRegistry.SubKey);
                foreach (var nameDll in listNameDll)
                {
                    if (!nameDll.Equals(nameDllCurrent))
                    {
                        continue;
                    }

                    var objDll = new DllInfo();
                    objDll.DllName = nameDll;
                    // For example, a DLL subkey named X gives the path root + "X", under which the
                    // top reference URL value and the per-software subkeys are read.
                    var root = registryRoot + nameDll;
                    objDll.TopReferenceURL = ReadRegistry(root, "TopReferenceURL");
                    objDll.ListSoftware = GetSoftware(root);
                    objListDll.Add(objDll);
                }
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return objListDll;
        }

        /// <summary>
        ///     Get all software that install dll.
        /// </summary>
        /// <param name="rootDll">Path of dll in registry.</param>
        /// <returns>Return software information installed dll.</returns>
        private List<Software> GetSoftware(string rootDll)
        {
            // Each subkey of the DLL key is one software entry, and the subkey name is its ID.
            // Values absent from the registry come back from ReadRegistry as empty strings.
            List<Software> objListSW = new List<Software>();
            try
            {
                // Get list Software
                var listSw = GetSubRegistry(rootDll, TypeSubRegistry.SubKey);
                foreach (var sw in listSw)
                {
                    var objSw = new Software();

                    // Path.Combine joins with a backslash on Windows, which is also the registry
                    // key separator, so it builds a valid subkey path.
                    var rootSw = System.IO.Path.Combine(rootDll, sw);
                    objSw.SoftwareId = sw;
                    // GetVersion says where the version comes from. The literal "VersionKey" means
                    // an indirect path to another key; a value equal to one of the three constants
                    // means that value is read from this key; any other content reads no version.
                    objSw.GetVersion = ReadRegistry(rootSw, "GetVersion");

                    // Version
                    if (!string.IsNullOrEmpty(objSw.GetVersion))
                    {
                        if (objSw.GetVersion.Equals("VersionKey"))
                        {
                            try
                            {
                                var tmpPath = ReadRegistry(rootSw, "VersionKey");
                                LogCtrl.WritelogInfo("SoftwareDllRegistry/GetSoftware/Path Get version key: " + (tmpPath ?? string.Empty));
                                // The stored path may start with a HKEY_LOCAL_MACHINE\ prefix. It
                                // is stripped because ReadRegistry already opens that hive and
                                // expects a path relative to it.
                                if (tmpPath.Contains("HKEY_LOCAL_MACHINE\\"))
                                {
                                   tmpPath = tmpPath.Replace("HKEY_LOCAL_MACHINE\\", string.Empty);
                                }

                                // Worked example: "HKEY_LOCAL_MACHINE\SOFTWARE\App\version"
                                // becomes "SOFTWARE\App\version". The last "version" starts at
                                // index 13, and Remove(12) also drops the separator, leaving
                                // "SOFTWARE\App", whose value "version" is read next. The search
                                // is ordinal and case-sensitive.
                                var versionIndex = tmpPath.LastIndexOf("version", System.StringComparison.Ordinal);

                                tmpPath = tmpPath.Remove(versionIndex - 1);
                                objSw.VersionKey = ReadRegistry(tmpPath, "version");
                                LogCtrl.WritelogInfo("SoftwareDllRegistry/GetSoftware/version key: " + (objSw.VersionKey ?? string.Empty));
                            }
                            catch (System.Exception ex)
                            {
                                // Catching here keeps a bad indirect path from discarding the
                                // whole software entry; only VersionKey is left unassigned.
                                LogCtrl.WritelogError(ex);
                            }
                        }
                        else
                        {
                            if (objSw.GetVersion.Equals(Constant.FileVersion))
                            {
                                objSw.FileVersion = ReadRegistry(rootSw, Constant.FileVersion);
                            }
                            else if (objSw.GetVersion.Equals(Constant.PrinterDriverVersion))
                            {
                                objSw.PrinterDriverVersion = ReadRegistry(rootSw, Constant.PrinterDriverVersion);
                            }
                            else if (objSw.GetVersion.Equals(Constant.CheckModule))
                            {
                                objSw.CheckModule = ReadRegistry(rootSw, Constant.CheckModule);
                            }
                        }
                    }

                    // read regitry key ModuleId.
                    objSw.ModuleId = ReadRegistry(rootSw, "ModuleID");

                    // read regitry key StartUp.
                    objSw.StartUp = ReadRegistry(rootSw, "StartUp");

                    // read regitry key Launch - StartUp.
                    var rootSwLaunchStart = System.IO.Path.Combine(rootSw, "Launch");
                    // StartUp is read twice: once from the software key itself and once from its
                    // Launch subkey. The Launch copy, LaunchStartup, is the template that
                    // SoftwareLaunch.GetCommand turns into the launch command.
                    objSw.LaunchStartup = ReadRegistry(rootSwLaunchStart, "StartUp");

                    // Get package info
                    var rootPackage = System.IO.Path.Combine(rootSw, "PackageName");
                    // The package, name and printer-model readers each catch their own errors, so
                    // one broken subtree leaves only that field empty.
                    objSw.Package = GetPackage(rootPackage);

                    // Get sw_name info
                    var rootSwName = System.IO.Path.Combine(rootSw, "SWName");
                    objSw.SWName = GetSoftwareName(rootSwName);

                    // Get list printer model info
                    var rootPrinter = System.IO.Path.Combine(rootSw, "PrinterModels");
                    objSw.PrinterModels = GetPrinterModels(rootPrinter);

                    objListSW.Add(objSw);
                }
            }
            catch (System.Exception ex)
            {
                // An exception here ends the loop, so only the software entries added before it
                // are returned.
                LogCtrl.WritelogError(ex);
            }

            return objListSW;
        }

        /// <summary>
        ///     Get value package of software in the registry.
        /// </summary>
        /// <returns>Return object package software.</returns>
        private Package GetPackage(string rootPackage)
        {
            // Any field not yet read when an exception occurs keeps the value a new Package starts
            // with.
            Package package = new Package();
            try
            {
                // get value default of package
                package.DefaultName = ReadRegistry(rootPackage, "DefaultName");

                // get value description of package
                package.Description = ReadRegistry(rootPackage, "Description");

                // get list localize of package
                package.Localized = new List<Localized>();
                // Values under LocalizedName are treated as pairs: the value name becomes
                // LocalizeID and its data becomes LocalizeContent. For example, a value named en
                // with data Setup gives {en, Setup}.
                var rootLocalized = System.IO.Path.Combine(rootPackage, "LocalizedName");
                // SubValue lists value names, not subkeys; a missing LocalizedName key yields no
                // entries and so an empty list.
                var listLocalized = GetSubRegistry(rootLocalized, TypeSubRegistry.SubValue);
                package.Localized =
                    listLocalized.Select(
                        localized =>
                        new Localized
                            {
                                LocalizeID = localized,
                                LocalizeContent = ReadRegistry(rootLocalized, localized)
                            }).ToList();
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return package;
        }

        /// <summary>
        ///     Get value software_anme of software in the registry.
        /// </summary>
        /// <returns>Return software name.</returns>
        private SoftwareName GetSoftwareName(string rootSwName)
        {
            SoftwareName swName = new SoftwareName();
            try
            {
                // get value default of software name
                swName.DefaultName = ReadRegistry(rootSwName, "DefaultName");

                // get value description of software name
                swName.Description = ReadRegistry(rootSwName, "Description");

                // get list localize of software name
                var rootLocalizedSwName = System.IO.Path.Combine(rootSwName, "LocalizedName");
                // Preset so that Localized is non-null even if the query below throws before it is
                // assigned.
                swName.Localized = new List<Localized>();
                var listLocalized = GetSubRegistry(rootLocalizedSwName, TypeSubRegistry.SubValue);
                // Uses the same name-to-data mapping as GetPackage, read from the LocalizedName
                // key under SWName.
                swName.Localized =
                    listLocalized.Select(
                        localized =>
                        new Localized
                            {
                                LocalizeID = localized,
                                LocalizeContent = ReadRegistry(rootLocalizedSwName, localized)
                            }).ToList();
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return swName;
        }

        /// <summary>
        ///     Get Printer Model.
        /// </summary>
        /// <returns>
        ///     List printer info.
        ///     If function is wrong or do not have key printer, return an empty list.
        /// </returns>
        private List<Model> GetPrinterModels(string rootPrinter)
        {
            // Each subkey of PrinterModels is one model, named after the key; a missing
            // PrinterModels key gives an empty list.
            List<Model> listModel = new List<Model>();
            try
            {
                // Get list Model
                var listModelReg = GetSubRegistry(rootPrinter, TypeSubRegistry.SubKey);
                foreach (var model in listModelReg)
                {
                    var rootModel = System.IO.Path.Combine(rootPrinter, model);
                    var objModel = new Model();

                    // Model Name
                    objModel.Modelname = model;

                    // Port Name
                    objModel.PortName = new List<string>();
                    var rootPortName = System.IO.Path.Combine(rootModel, "PortType");
                    var listSubPortName = GetSubRegistry(rootPortName, TypeSubRegistry.SubValue);
                    // Only the value data is kept and the value names are discarded. For example,
                    // values 1=USB and 2=TCP_IP give [USB, TCP_IP], in the order GetValueNames
                    // returns them.
                    objModel.PortName = listSubPortName.Select(port => ReadRegistry(rootPortName, port)).ToList();

                    // Driver Name
                    objModel.DriverName = new List<string>();
                    var rootDriverName = System.IO.Path.Combine(rootModel, "DriverName");
                    var listSubDriverName = GetSubRegistry(rootDriverName, TypeSubRegistry.SubValue);
                    // DriverName is read the same way. These driver and port lists are what
                    // SoftwareLaunch matches against a printer's driver and port type.
                    objModel.DriverName = listSubDriverName.Select(driver => ReadRegistry(rootDriverName, driver)).ToList();

                    listModel.Add(objModel);
                }
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return listModel;
        }

        /// <summary>
        ///     Read registry.
        /// </summary>
        /// <param name="root">Path of key registry.</param>
        /// <param name="keyName">Key registry.</param>
        private string ReadRegistry(string root, string keyName)
        {
            string value = string.Empty;
            try
            {
                // RegistryView.Registry32 selects the 32-bit view, so on 64-bit Windows keys
                // resolve through the WOW6432Node redirection.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey subKey = baseKey.OpenSubKey(root))
                {
                    // OpenSubKey returns null for a missing key, which leaves the empty string as
                    // the result.
                    if (subKey != null)
                    {
                        // GetValueKind throws for a value name that does not exist; the exception
                        // is caught below, so a missing value also yields the empty string.
                        switch (subKey.GetValueKind(keyName))
                        {
                            // Binary data is not converted and reads as empty.
                            case RegistryValueKind.Binary:
                                break;

                            case RegistryValueKind.MultiString:
                                // Only the first string of a multi-string value is returned.
                                value = ((string[])subKey.GetValue(keyName))[0];
                                break;

                            default:
                                // Other kinds are converted with ToString, so a DWORD of 1 becomes
                                // "1".
                                value = subKey.GetValue(keyName).ToString();
                                break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return value;
        }

        /// <summary>
        ///     Get sub registry.
        /// </summary>
        /// <param name="root">Path of registry.</param>
        /// <param name="type">Type of registry encode.</param>
        /// <returns>List name of sub registry if it not have sub registry, return an empty list.</returns>
        private IEnumerable<string> GetSubRegistry(string root, TypeSubRegistry type)
        {
            // The empty-array default means a missing key, a failure or an unhandled type gives an
            // empty sequence, never null.
            string[] value = new string[] { };
            try
            {
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey subKey = baseKey.OpenSubKey(root))
                {
                    if (subKey != null)
                    {
                        switch (type)
                        {
                            case TypeSubRegistry.SubKey:
                                value = subKey.GetSubKeyNames();
                                break;

                            case TypeSubRegistry.SubValue:
                                value = subKey.GetValueNames();
                                break;

                            // All, like any other type without its own case, leaves the empty
                            // array.
                            case TypeSubRegistry.All:
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return value;
        }

        /// <summary>
        ///     Read table Dll of current Software.
        /// </summary>
        /// <returns>List Dll information.</returns>
        private List<TableDll> ReadDllTable()
        {
            // Walks a two-level table. Each subkey of the DLL table key is a model name, and each
            // of its subkeys is a DLL name whose StartUp value becomes DllPath. One TableDll is
            // produced for each model and DLL pair.
            var listTableDlls = new List<TableDll>();
            try
            {
                // Get List Model Name
                var listModelName = this.GetSubRegistry("SOFTWARE\\Torritix\\Torritix Printer Hub\\SW DLL\\DLL table", TypeSubRegistry.SubKey);
                foreach (var modelName in listModelName)
                {
                    // Model Name
                    var pathModel = System.IO.Path.Combine("SOFTWARE\\Torritix\\Torritix Printer Hub\\SW DLL\\DLL table", modelName);
                    var listDllName = GetSubRegistry(pathModel, TypeSubRegistry.SubKey);
                    foreach (var dllName in listDllName)
                    {
                        var dll = new TableDll();
                        dll.ModelName = modelName;
                        dll.DllName = dllName;

                        // StartUp
                        var pathStartUp = System.IO.Path.Combine(pathModel, dllName);
                        dll.DllPath = this.ReadRegistry(pathStartUp, "StartUp");

                        listTableDlls.Add(dll);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }

            return listTableDlls;
        }

        #endregion
    }
}
