/*
 * Keeps the host's IBase object in a process-wide singleton and reads data through it. The first
 * time Entity is set, the current language is requested from the host and its language part is
 * applied to CultureService. GetObjectsFromBase forwards to the stored object and logs failures,
 * returning null for them. GetObjectFromBase narrows that result to its first element. The other
 * IBase members throw NotSupportedException.
 */
namespace SybevanPlugin.Model.Plugin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using DLDPHIF;

    using PelreLin.Common.Log;
    using PelreLin.Multilingual;
    using SybevanPlugin.Model.Kvs.Concrete;

    /// <summary>
    /// DPHから渡された共通情報クラス(多言語情報を含む)
    /// </summary>
    internal class BaseData : IBase
    {
        #region private fields

        private static BaseData _current = new BaseData();

        /// <summary>
        /// Set once the first Intialize finishes, even when no language was found, so later Entity
        /// assignments never reapply the culture.
        /// </summary>
        private bool _initialized = false;
        private IBase _entity;

        /// <summary>
        /// Serializes Intialize, so two threads setting Entity at once cannot both run the language
        /// setup.
        /// </summary>
        private object _lock = new object();

        #endregion
        #region ctor

        /// <summary>
        /// シングルトンのため、デフォルトコンストラクタを非公開にする
        /// </summary>
        private BaseData()
        {
        }

        #endregion

        #region public property
        public static BaseData Current
        {
            get
            {
                return _current;
            }
        }

        public IBase Entity
        {
            get
            {
                return this._entity;
            }
            set
            {
                this._entity = value;
                this.Intialize();
            }
        }
        #endregion

        #region IBase member

        public List<object> GetObjectsFromBase(string key)
        {
            try
            {
                Logger.WriteInfo("FromBase.GetObjectsFromBase: Start(key = {0})", key);
                // Before Entity is set, _entity is null and this throws, which the catch turns
                // into a null result.
                return this._entity.GetObjectsFromBase(key);
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "FromBase.GetObjectsFromBase: Exception");
                return null;
            }
        }

        public string GetXMLFromBase(string request)
        {
            throw new NotSupportedException();
        }

        public bool SetObjectsToBase(string request, List<object> objectData)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// 指定したkeyで取得したDataをobject型で返却する
        /// </summary>
        /// <param name="key">取得対象キー</param>
        /// <returns>取得対象Data</returns>
        public object GetObjectFromBase(string key)
        {
            var obj = this.GetObjectsFromBase(key);

            if (obj == null || obj.Count <= 0)
            {
                return null;
            }
            else
            {
                return obj[0];
            }
        }

        #region private method

        private void Intialize()
        {
            bool lockTaken = false;
            try
            {
                // The lockTaken form lets finally release the monitor only if it was actually
                // acquired.
                Monitor.Enter(this._lock, ref lockTaken);

                if (this._initialized)
                {
                    return;
                }
                
                Logger.WriteInfo("BaseData.Intialize: Start");
                // Current is this same instance, the only one the private constructor allows, so
                // this reads through the entity just assigned.
                var language = BaseData.Current.GetObjectFromBase(PluginRequestKey.BASEKEY_CUURENT_LANGUAGE) as string;

                if (!string.IsNullOrEmpty(language))
                {
                    Logger.WriteInfo("BaseData.Intialize: Set language");
                    var series = language.Split('-');
                    // Only a two-part tag changes the culture: "ja-JP" splits into ja and JP and
                    // sets the culture to ja, while "en" or "zh-Hant-TW" leave it unchanged.
                    if (series.Count() == 2)
                    {
                        CultureService.Current.Culture = series[0];
                    }
                }

                this._initialized = true;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lock);
                }
            }
        }

        #endregion
    }
}
