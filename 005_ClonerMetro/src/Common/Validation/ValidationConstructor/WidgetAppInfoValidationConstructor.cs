/*
 * Builds the validation chain for a WidgetAppInfo based on the command type. A delete command gets
 * the handler that checks only the ID. Every other command gets the handler that also checks
 * version numbers and the local widget file.
 */
using ClonerMetro.Common.Validation.Base;
using ClonerMetro.Common.Validation.ValidationHandler;
using ClonerMetro.Common.JSon;
using ClonerMetro.Common.CommandFile;

namespace ClonerMetro.Common.Validation.ValidationConstructor
{
    internal class WidgetAppInfoValidationConstructor : IValidationConstructor<WidgetAppInfo>
    {
        private E_WOPS_CMD cmdType;

        public WidgetAppInfoValidationConstructor(E_WOPS_CMD cmdType)
        {
            this.cmdType = cmdType;
        }

        /// <summary>
        /// Method construct chain manager.
        /// </summary>
        /// <returns>Return chain manager object.</returns>
        public ChainManager<WidgetAppInfo> Construct()
        {
            bool stopOnFirstHandlerException = true;
            // With both flags true, the first exception ends the chain and is returned in the
            // exception list.
            bool processEntireChain = true;
            ChainManager<WidgetAppInfo> result = new ChainManager<WidgetAppInfo>(stopOnFirstHandlerException, processEntireChain);

            if (this.cmdType != E_WOPS_CMD.WOPS_CMD_DELETE)
            {
                result.AppendHandlerToChain(new WidgetAppInfoCreateInstallUpdateCmdFileValidationHandler());
            }
            else
            {
                result.AppendHandlerToChain(new WidgetAppInfoCreateUninstallCmdFileValidationHandler());
            }

            return result;
        }
    }
}
