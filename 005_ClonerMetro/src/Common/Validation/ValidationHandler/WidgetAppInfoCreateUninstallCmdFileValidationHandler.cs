/*
 * Validates only the widget ID for an uninstall command. It throws InvalidWidgetAppInfoException
 * unless the ID is non-empty and exactly 8 UTF-8 bytes long; otherwise it returns
 * CHAIN_DATA_HANDLED.
 */
using ClonerMetro.Common.Validation.Base;
using System;
using System.Text;
using System.Net.NetworkInformation;
using ClonerMetro.HandleException.Exceptions;
using ClonerMetro.Common.JSon;

namespace ClonerMetro.Common.Validation.ValidationHandler
{
    public class WidgetAppInfoCreateUninstallCmdFileValidationHandler : IChainHandler<WidgetAppInfo>
    {
        public HandlerResult ProcessRequest(WidgetAppInfo requestData)
        {
            UTF8Encoding uTF8Encoding = new UTF8Encoding();
            if (String.IsNullOrEmpty(requestData.ID) || uTF8Encoding.GetBytes(requestData.ID).Length != 8)
            {
                throw new InvalidWidgetAppInfoException("ID of widget app is not type of string");
            }

            return HandlerResult.CHAIN_DATA_HANDLED;
        }
    }
}
