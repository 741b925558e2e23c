using System;
using System.Linq;
using DLF0S001.Entity;
using Common = DLF0S001.Common;

namespace DLF0S001
{
    /// <summary>
    /// Type of software list in registry memory.
    /// </summary>
    public enum TypeSWList
    {
        /// <summary>
        /// All other software in registry memory.
        /// </summary>
        Others,
        /// <summary>
        /// All software in registry memory.
        /// </summary>
        All,
        /// <summary>
        /// All printer driver registry memory.
        /// </summary>
        PrinterName,
        /// <summary>
        /// All Scanner driver registry memory.
        /// </summary>
        ScannerName,
        /// <summary>
        /// All Model registry memory.
        /// </summary>
        ModelName,
        /// <summary>
        /// All Video Driver registry memory.
        /// </summary>
        DriverName
    }

    public enum TypeSubRegistry
    {
        /// <summary>
        /// All Sub-key registry memory.
        /// </summary>
        SubKey,
        /// <summary>
        /// All Sub-value registry memory.
        /// </summary>
        SubValue,
        /// <summary>
        /// All registry memory.
        /// </summary>
        All
    }

    /// <summary>
    /// This program for manifested as listing, starting and updating software. 
    /// </summary>
    public class SoftwareVendorAPI : IF.IFApi
    {
        /// <summary>
        /// Filled once in the constructor from a full registry read; later registry changes are not
        /// seen by this instance.
        /// </summary>
        private readonly SwRegistry _swRes;

        /// <summary>
        /// Reads the whole registry and clears old log files each time an instance is created, so
        /// construction does I/O.
        /// </summary>
        public SoftwareVendorAPI()
        {
            var softwareDllRegistry = new Common.SoftwareDllRegistry();
            softwareDllRegistry.ReadAllRegistry();
            _swRes = softwareDllRegistry.Root;

            Common.LogCtrl.ClearOldLog("DLF0S001LogFile", false);
        }
        
        /// <summary>
        /// Receive a software list from Vender application.
        /// </summary>
        public bool SiGetSwList(ref string outSwListFileName, string inType, string inName)
        {
            return Common.SoftwareLaunch.GetSoftwareList(_swRes, ref outSwListFileName, inType, inName);
        }

        /// <summary>
        /// Check SoftwareID in software list on terminal.
        /// </summary>
        public bool SiCheckSw(string inSwId, string inType, string inName)
        {
            return Common.SoftwareLaunch.CheckSoftware(_swRes, inSwId, inType, inName);
        }

        /// <summary>
        /// Notify the command to start an Vender application on terminal.
        /// </summary>
        public bool SiGetLaunchCommand(string inLaunchSwFileName, ref string outLaunchCommand, ref int ioLaunchCommandStrSize)
        {
            return Common.SoftwareLaunch.GetLaunchCommand(_swRes, inLaunchSwFileName, ref outLaunchCommand, ref ioLaunchCommandStrSize);
        }
        
        /// <summary>
        /// Start an Vender application in terminal.
        /// </summary>
        public bool SiLaunchSw(string inLaunchSwFileName)
        {
            return Common.SoftwareLaunch.LaunchSoftware(_swRes, inLaunchSwFileName);
        }

        /// <summary>
        /// Receive file information of application software
        /// </summary>
        public bool SiGetSwInfo(string inSwId, string inRetrievedSwInfoFileName, string outSwInfoFileName, ref int outResultCode)
        {
            return Common.SoftwareUpdate.GetSoftwareInfo(_swRes, inSwId, inRetrievedSwInfoFileName, outSwInfoFileName, ref outResultCode);
        }

        /// <summary>
        /// Start the application of software.
        /// </summary>
        public bool SiSwUpdate(string inRetrievedFileName, string inModuleId, ref int outResultCode)
        {
            return Common.SoftwareUpdate.UpdateSoftware(inRetrievedFileName, inModuleId, ref outResultCode);
        }

        public IF.ModuleSw SiGetVerify(string moduleID)
        {
            try
            {
                // Entries with a null or empty moduleID are skipped; returns the first match, or
                // null when none matches or the lookup throws.
                return Common.SoftwareUpdate.lstModule.FirstOrDefault(x => !string.IsNullOrEmpty(x.moduleID) && x.moduleID.Equals(moduleID));
            }
            catch (Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);
            }
            return null;
        }

        public bool SiSetVerify(IF.ModuleSw module)
        {
            try
            {
                // The shared static list is emptied first, so it only ever holds the last module
                // set here; every caller and instance shares it.
                Common.SoftwareUpdate.lstModule.Clear();
                // A null module is added as is; the lookup above copes with that because a null
                // entry would throw and be logged.
                Common.SoftwareUpdate.lstModule.Add(module);
                return true;
            }
            catch (Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);                
            }
            return false;
        }
    }

}
