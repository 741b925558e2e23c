/*
 * Wraps an object as IScanAction and forwards its identifier and its Execute call to it through
 * dynamic binding. The object therefore needs only same-named members, not any shared interface.
 */
namespace PelreLin.Model.SybevanCommon
{
    using System.Collections.Generic;
    using System.Threading;

    using PelreLin.Model.SybevanCommon.Interface;

    /// <summary>
    /// Service:スキャン動作情報クラス
    /// </summary>
    public class ScanAction : IScanAction
    {
        /// <summary>動作情報</summary>
        private dynamic _entity;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entity">動作情報</param>
        public ScanAction(object entity)
        {
            _entity = entity;
        }

        /// <summary>
        /// 動作情報取得
        /// </summary>
        public string ScanActionId
        {
            get
            {
                return _entity.ScanActionId;
            }
        }

        /// <summary>
        /// 動作情報から実行
        /// </summary>
        /// <param name="param">スキャン情報</param>
        /// <param name="token">中断動作</param>
        /// <returns>正常時True、異常か中断時False</returns>
        public bool Execute(IDictionary<string, object> param, CancellationToken token)
        {
            // The dynamic result is converted to bool on return. Exceptions thrown by the wrapped
            // Execute are not caught here.
            return _entity.Execute(param, token);
        }
    }
}
