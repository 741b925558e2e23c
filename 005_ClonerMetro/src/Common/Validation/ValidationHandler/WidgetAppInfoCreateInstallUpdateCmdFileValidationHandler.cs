/*
 * Validates a WidgetAppInfo before an install or update command file is built, and throws
 * InvalidWidgetAppInfoException at the first check that fails. The checks run in order: the ID,
 * the six version and framework parts, whether the local file exists, and its size. When all pass
 * it returns CHAIN_DATA_HANDLED. ChainManager collects what is thrown.
 */
using ClonerMetro.Common.Validation.Base;
using System;
using System.IO;
using System.Text;
using System.Net.NetworkInformation;
using ClonerMetro.HandleException.Exceptions;
using ClonerMetro.Common.JSon;

namespace ClonerMetro.Common.Validation.ValidationHandler
{
    public class WidgetAppInfoCreateInstallUpdateCmdFileValidationHandler : IChainHandler<WidgetAppInfo>
    {
        public HandlerResult ProcessRequest(WidgetAppInfo requestData)
        {
            UTF8Encoding uTF8Encoding = new UTF8Encoding();
            // The length is measured in UTF-8 bytes, not characters: "ABCDEFGH" is 8 bytes and
            // passes, while seven ASCII letters plus "é" is 9 bytes and fails.
            if (String.IsNullOrEmpty(requestData.ID) || uTF8Encoding.GetBytes(requestData.ID).Length != 8)
            {
                throw new InvalidWidgetAppInfoException("ID of widget app is not type of string");
            }
            else
            {
                int intVersionMajor = 0;
                // Only the format is checked and the parsed values are unused; TryParse also
                // accepts a sign and surrounding spaces, so " -1" passes, and a null part fails.
                if (!int.TryParse(requestData.Version.Major, out intVersionMajor))
                {
                    throw new InvalidWidgetAppInfoException("Version's major of widget app is not type of integer");
                }

                int intVersionMinor = 0;
                if (!int.TryParse(requestData.Version.Minor, out intVersionMinor))
                {
                    throw new InvalidWidgetAppInfoException("Version's minor of widget app is not type of integer");
                }

                int intVersionRevision = 0;
                if (!int.TryParse(requestData.Version.Revision, out intVersionRevision))
                {
                    throw new InvalidWidgetAppInfoException("Version's revision of widget app is not type of integer");
                }

                int intFrameworkMajor = 0;
                if (!int.TryParse(requestData.Framework.Major, out intFrameworkMajor))
                {
                    throw new InvalidWidgetAppInfoException("Framework's major of widget app is not type of integer");
                }

                int intFrameworkMinor = 0;
                if (!int.TryParse(requestData.Framework.Minor, out intFrameworkMinor))
                {
                    throw new InvalidWidgetAppInfoException("Framework's minor of widget app is not type of integer");
                }

                int intFrameworkRevision = 0;
                if (!int.TryParse(requestData.Framework.Revision, out intFrameworkRevision))
                {
                    throw new InvalidWidgetAppInfoException("Framework's revision of widget app is not type of integer");
                }
            }

            // File.Exists is false for a null or empty path and for a directory, so those fail
            // here too.
            if (!File.Exists(requestData.Widget_LocalPath))
            {
                throw new InvalidWidgetAppInfoException("Widget app's file is not exist");
            }

            FileInfo fileInfo = new FileInfo(requestData.Widget_LocalPath);
            // A file longer than 2,147,483,647 bytes, such as one of 3 GB, is rejected.
            if (fileInfo.Length > int.MaxValue)
            {
                throw new InvalidWidgetAppInfoException("Widget app's file is too large to transfer to printer");
            }

            return HandlerResult.CHAIN_DATA_HANDLED;
        }
    }
}
