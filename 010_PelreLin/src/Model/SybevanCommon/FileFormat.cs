/*
 * Read-only wrapper that exposes an arbitrary object through IFileFormat. Each property is bound
 * at run time through dynamic to the member of the same name on the wrapped object. A missing
 * member, or a value that can't convert to string or bool, fails only when that property is read.
 */
namespace PelreLin.Model.SybevanCommon
{
    using System;

    using PelreLin.Model.SybevanCommon.Interface;
    
    /// <summary>
    /// 送信ファイル形式クラス
    /// </summary>
    public class FileFormat : IFileFormat
    {
        /// <summary>送信ファイル形式IF</summary>
        private dynamic _entity;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entity">送信ファイル形式IF</param>
        public FileFormat(object entity)
        {
            // The entity is not checked here; a null entity fails on the first property access
            // instead.
            _entity = entity;
        }

        /// <summary>
        /// 送信ファイル形式ID」取得
        /// </summary>
        public string FormatId
        {
            get
            {
                return _entity.FormatId;
            }
        }

        /// <summary>
        /// 送信ファイル形式Type」取得
        /// </summary>
        public string Type
        {
            get
            {
                return _entity.Type;
            }
        }

        /// <summary>
        /// 画面用名称取得
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _entity.DisplayName;
            }
        }

        /// <summary>
        /// 束ね原稿対応状態取得
        /// </summary>
        public bool CanSelectBundling
        {
            get
            {
                return _entity.CanSelectBundling;
            }
        }

        /// <summary>
        /// パスワード設定可能状態「CanSetPassword」取得
        /// </summary>
        public bool CanSetPassword
        {
            get
            {
                return _entity.CanSetPassword;
            }
        }
    }
}
