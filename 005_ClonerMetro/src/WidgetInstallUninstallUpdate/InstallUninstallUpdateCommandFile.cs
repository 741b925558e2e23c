/*
 * Builds widget install, update and delete command files through a chain of handlers, each able to
 * pass a printer on to a successor. CreateInstallUninstallUpdateCommandFile validates each entry
 * of the printer's listCommand, maps a widget to an operation, and serialises the entries that
 * pass. Delete entries become ID-only records, and all others become install or update records
 * that carry version, framework and the widget file's bytes. The records are wrapped in a command
 * file and written to the temp app-data folder, and the path is recorded on the printer. Any
 * successor then processes the same printer, and its result replaces this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using ClonerMetro;
using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common.Validation.ValidationConstructor;
using ClonerMetro.WidgetInstallUninstallUpdate;
using ClonerMetro.Common;
using ClonerMetro.Common.JSon;
using ClonerMetro.Common.FileCreator;
namespace ClonerMetro.WidgetInstallUninstallUpdate
{
    /// <summary>
    /// Install \ Uninstall \ Activation Manager Command File.
    /// </summary>
    public abstract class InstallUninstallUpdateWidgetHandler
    {
        #region Protected Method
        /// <summary>
        /// The successor
        /// </summary>
        protected InstallUninstallUpdateWidgetHandler successor;
        #endregion
        /// <summary>
        /// Processes the request.
        /// </summary>
        /// <param name="printerSetting">The printer setting.</param>
        /// <returns></returns>
        public abstract bool ProcessRequest(PRINT_SETTING printerSetting);
        #region Public Method
        /// <summary>
        /// Sets the successor.
        /// </summary>
        /// <param name="successor">The successor.</param>
        public void SetSuccessor(InstallUninstallUpdateWidgetHandler successor)
        {
            // Links the next handler; without one, ProcessRequest returns its own result.
            this.successor = successor;
        } 
        #endregion
    }

    /// <summary>
    /// Serialises and locks on the instance, so the Printer getter waits while a request is in
    /// progress.
    /// </summary>
    public class CreateInstallUninstallUpdateCommandFile : InstallUninstallUpdateWidgetHandler
    {
        #region Private / Public Member
        private PRINT_SETTING printer;
        /// <summary>
        /// Gets the printer.
        /// </summary>
        /// <value>
        /// The printer.
        /// </value>
        public PRINT_SETTING Printer
        {
            get
            {
                lock (this)
                {
                    return printer;
                }
            }
        }
        #endregion
        /// <summary>
        /// Processes the request.
        /// </summary>
        /// <param name="printerSetting">The printer setting.</param>
        /// <returns></returns>
        public override bool ProcessRequest(PRINT_SETTING printerSetting)
        {
            lock (this)
            {
                var result = false;
                INSTALL_UNINSTALL_UPDATE_CMD_FILE? fileContent = null;
                // The stored printer is what Printer returns and what the successor receives,
                // including the command file path set below.
                printer = printerSetting;

                // A null command list produces no file; the result is then false unless a
                // successor decides otherwise.
                if (printer.listCommand != null)
                {
                    var commandBytes = new byte[0];
                    foreach (var command in printer.listCommand)
                    {
                        // A validator is built for each command type; entries that produce any
                        // error are skipped, while the remaining entries are still processed.
                        var widgetAppInfoValidator = new WidgetAppInfoValidationConstructor(command.Value).Construct();
                        List<Exception> errors;
                        widgetAppInfoValidator.ProcessRequest(command.Key, out errors);
                        if (errors.Count() <= 0)
                        {
                            if (command.Value == E_WOPS_CMD.WOPS_CMD_DELETE)
                            {
                                // A delete record carries only the widget ID.
                                var commandString = new WOPS_CMD_DELETE_STR(command.Key.ID);
                                commandBytes = Utilities.AppendByteArray(commandBytes, commandString.ToByteArray());
                            }
                            else
                            {
                                // Install and update records need the widget file on disk, because
                                // its length and full contents are embedded; a missing file
                                // throws.
                                FileInfo fi = new FileInfo(command.Key.Widget_LocalPath);
                                long len = fi.Length;

                                // Version and framework parts are parsed with int.Parse, so a
                                // non-numeric part throws a FormatException.
                                var commandString = new WOPS_CMD_INSTALL_OR_UPDATE_WIDGET_STR(
                                    command.Value,
                                    command.Key.ID,
                                    new WGT_VER_INF(int.Parse(command.Key.Version.Major), int.Parse(command.Key.Version.Minor), int.Parse(command.Key.Version.Revision)),
                                    new WGT_FRMWK_INF(int.Parse(command.Key.Framework.Major), int.Parse(command.Key.Framework.Minor), int.Parse(command.Key.Framework.Revision)),
                                    (int)len,
                                    System.IO.File.ReadAllBytes(command.Key.Widget_LocalPath));
                                commandBytes = Utilities.AppendByteArray(commandBytes, commandString.ToByteArray());
                            }
                        }
                    }
                    // A file is built only when at least one entry passed; the static
                    // BINARY_HEADER.PrinterModel is set before the file content is constructed.
                    if (commandBytes.Length > 0)
                    {
                        BINARY_HEADER.PrinterModel = printerSetting.printerModel;
                        fileContent = new INSTALL_UNINSTALL_UPDATE_CMD_FILE(commandBytes);
                    }
                }
                if (fileContent.HasValue)
                {
                    // The file name is "<sysOID>_cmdFile.data" in the temp app-data folder, so
                    // printers with the same sysOID share one path.
                    var path = Path.Combine(AppSetting.gsTempAppDataFolder, printer.sysOID + "_cmdFile.data");
                    IClonerFileCreator creator = new CreatorFile();
                    creator.CreateFile(fileContent.Value.ToByteArray(), path);
                    // Success here means the file exists after CreateFile returns; only then is
                    // its path recorded on the printer.
                    if (File.Exists(path))
                    {
                        printer.operationCommandFilePath = path;
                        result = true;
                    }
                }

                // The successor's return value overwrites this handler's result, so the chain
                // reports the outcome of its last handler.
                if (successor != null)
                {
                    result = successor.ProcessRequest(printer);
                }
                return result;
            }
        }
    }
}
