/*
 * Answers the IsSupported key with an XML string saying whether a scanner can be used. The device
 * id comes from the first passed XML element that deserializes as a request, and a device object
 * is built from that id. The outcome is also written to PluginContext, where KvsView later reads
 * the device. Any failure along the way, including a missing service, yields a false response
 * instead of an exception.
 */
namespace SybevanPlugin.Model.Kvs.Concrete
{
    using System;

    using PelreLin.Common.Log;
    using PelreLin.Model.SybevanCommon;
    using PelreLin.Model.Wia;

    using SybevanPlugin.Model.Kvs.Concrete.Data;
    using SybevanPlugin.Model.Plugin;
    using PelreLin.Model.Io.Service;
    using System.Xml;

    /// <summary>
    /// [IsSupported] キー用プロバイダクラス
    /// </summary>
    internal class KvsIsSupported : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return key == PluginRequestKey.PLUGINKEY_IS_SUPPORTED;
        }

        public object GetValue(object obj)
        {
            try
            {
                Logger.WriteInfo("KvsIsSupported.GetValue: Start");

                if (SybevanService.Current == null)
                {
                    throw new Exception("SybevanService is null");
                }

                // 入力されたWIADeviceIdからSbmDeviceを取得する
                var deviceId = this.GetDeviceId(obj as XmlElement[]);

                Logger.WriteInfo("KvsIsSupported.GetValue: Device id = {0}", deviceId);

                var device = WiaDeviceFactory.Create(deviceId);

                var isSupported = this.IsSupportedDevice(device);

                return this.GetResponse(isSupported);
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "KvsIsSupported.GetValue: Exception");
                return this.GetResponse(false);
            }
        }

        /// <summary>
        /// Tries each element in order and returns the id from the first one that deserializes;
        /// elements that fail are logged and skipped. When no element is left, or a null array
        /// makes the loop throw, the caller's catch turns this into a false response.
        /// </summary>
        private string GetDeviceId(XmlElement[] elements)
        {
            foreach (var e in elements)
            {
                try
                {
                    var serializer = new XmlStringSerializer<IsSupportedRequest>();
                    var req = serializer.Deserialize(e.OuterXml);
                    return req.DeviceId;
                }
                catch
                {
                    Logger.WriteWarning("KvsIsSupported.GetDeviceId: Fail to deserialize");
                }
            }

            throw new Exception("KvsIsSupported.GetDeviceId: Cannot deserialize data");
        }

        /// <summary>
        /// サポート対象機種かチェックする
        /// </summary>
        /// <param name="device">IWiaDevice</param>
        /// <returns>チェック結果</returns>
        private bool IsSupportedDevice(IWiaDevice device)
        {
            // Only a USB connection counts as supported; storing null for any other device makes a
            // following View request return null instead of a page.
            bool isSupported = (device.Connection == WiaConnectionType.USB);

            // 対応デバイスの場合のみ現在のデバイスとして保持する
            PluginContext.Current.Device = isSupported ? device : null;

            return isSupported;
        }
        
        /// <summary>
        /// レスポンスを作成する
        /// </summary>
        /// <param name="isSupported">対応デバイスかチェック結果</param>
        /// <returns>結果表現文字列</returns>
        private string GetResponse(bool isSupported)
        {
            var response = new IsSupportedResponse() { IsSupported = isSupported };

            var serializer = new XmlStringSerializer<IsSupportedResponse>();

            return serializer.Serialize(response);
        }
    }
}
