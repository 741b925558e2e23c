/*
 * Acts as the host-facing plugin entry, exported as IPlugin for MEF discovery. Each of its three
 * calls logs the request and picks the store for the key through KeyValueStoreFactory. It then
 * casts the store's result to the type that call returns: a string for XML requests, a list for
 * object queries and a bool for object settings. The static constructor sets up file logging
 * before any member runs.
 */
namespace SybevanPlugin.Model.Plugin
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;

    using DLDPHIF;
    using PelreLin.Common.Log;
    using PelreLin.Common.Log.Entity;
    using PelreLin.Model.Io;
    using PelreLin.Model.Io.Service;
    using SybevanPlugin.Model.Plugin.Data;
    using SybevanPlugin.Model.Kvs;

    /// <summary>
    /// 標準機能連携アプリ向けプラグインインターフェイスです。
    /// </summary>
    [Export(typeof(IPlugin))]
    public class PluginData : IPlugin
    {
        #region private const

        private static readonly string LOG_FILENAME = "Log_SybevanPlugin";

        #endregion

        #region static ctor

        /// <summary>
        /// スタティックコンストラクタ
        /// </summary>
        static PluginData()
        {
            // ログの初期設定
            var logger = new FileLogger(LOG_FILENAME, AppDataPath.GetBasePath());
            // Logger calls write through this file logger from here on.
            Logger.Base = logger;
        }

        #endregion

        #region IPlugin member
        public string GetXMLFromPlugin(string request)
        {
            try
            {
                Logger.WriteInfo("PluginData.GetXmlFromPlugin: Start(request = {0})", request);
                if (request == null)
                {
                    throw new ArgumentNullException();
                }

                // Request(XML) を解析する
                var serializer = new XmlStringSerializer<PluginRequestData>();
                // The key comes from the request element; the remaining child elements become
                // req.Value, the argument the IsSupported store reads.
                var req = serializer.Deserialize(request);

                // 対応するKVSを判別し、その値を取得する
                var value = this.GetValue(req.Key, req.Value);
                // An unknown key gives null, which is returned as is; a store whose value is not a
                // string, such as Path's true, makes the cast throw and ends in the catch below.
                return (string)value;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginData.GetXmlFromPlugin: Exception");
                // Failures reach the host as ArgumentOutOfRangeException, with the original error
                // kept as the inner exception.
                throw new ArgumentOutOfRangeException(string.Empty, ex);
            }
        }

        public List<object> GetObjectsFromPlugin(string request)
        {
            try
            {
                Logger.WriteInfo("PluginData.GetObjectFromPlugin: Start(key = {0})", request);
                if (request == null)
                {
                    throw new ArgumentNullException();
                }

                var value = this.GetValue(request, null);
                // Failures here, including the cast of a non-list value such as Path's true, come
                // back as null rather than an exception.
                return (List<object>)value;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginData.GetObjectFromPlugin: Exeption");
                return null;
            }
        }

        public bool SetObjectsToPlugin(string request, List<object> objectData)
        {
            try
            {
                Logger.WriteInfo("PluginData.SetObjectsFromPlugin: Start(key = {0})", request);
                if (request == null)
                {
                    throw new ArgumentNullException();
                }

                var value = this.GetValue(request, objectData);
                // Unboxing the null from an unknown key, or any non-bool value, throws, so those
                // cases end as ArgumentOutOfRangeException; Base and Path return true.
                return (bool)value;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginData.SetObjectsFromPlugin: Exeption");
                throw new ArgumentOutOfRangeException(string.Empty, ex);
            }
        }
        #endregion

        #region private method

        /// <summary>
        /// KVSを取得し、指定されたKeyとObjectを設定して返却する
        /// </summary>
        /// <param name="key">取得対象のKey</param>
        /// <param name="obj">KeyをKVSに渡すためのObject</param>
        /// <returns>KVSに渡して取得した値</returns>
        private object GetValue(string key, object obj)
        {
            var kvs = KeyValueStoreFactory.Create(key);
            Logger.WriteInfo("PluginData.GetObjectFromPlugin: key found = {0}", kvs != null);
            if (kvs == null)
            {
                return null;
            }

            return kvs.GetValue(obj);
        }
        #endregion
    }
}
