/*
 * Maps a request key to the IKeyValueStore that handles it.
 */
namespace SybevanPlugin.Model.Kvs
{
    using System.Collections.Generic;
    using System.Linq;

    using SybevanPlugin.Model.Kvs.Concrete;

    /// <summary>
    /// IKeyValueStoreクラスのファクトリクラス
    /// </summary>
    internal class KeyValueStoreFactory
    {
        #region private field

        /// <summary>
        /// One shared instance of each store lives for the whole process, so Create hands out the
        /// same object on every call rather than a new one. The keys are all different, so at most
        /// one store matches, and an unknown or null key makes Create return null.
        /// </summary>
        private static List<IKeyValueStore> _kvsList = new List<IKeyValueStore>()
        {
            new KvsName(),
            new KvsDescripton(),
            new KvsView(),
            new KvsIsSupported(),
            new KvsBase(),
            new KvsPath()
        };

        #endregion

        #region public method

        /// <summary>
        /// 指定したkeyに対応するIKeyValuwStoreクラスを返却します
        /// </summary>
        /// <param name="key">IKeyValueStoreに固有のkey</param>
        /// <returns>指定されたkeyに対応するクラスインスタンス</returns>
        public static IKeyValueStore Create(string key)
        {
            // 指定されたkeyに対応するインスタンスを返却する
            return _kvsList.Where(kvs => kvs.IsSupportedKey(key)).FirstOrDefault();
        }

        #endregion
    }
}
