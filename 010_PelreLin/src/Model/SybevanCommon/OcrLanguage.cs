/*
 * Internal wrapper that exposes an arbitrary object as IOcrLanguage. Both properties are bound at
 * run time through dynamic to same-named members of the wrapped object, so a missing member fails
 * only when it is read.
 */
namespace PelreLin.Model.SybevanCommon
{
    using PelreLin.Model.SybevanCommon.Interface;

    /// <summary>
    /// 文書OCR言語クラス
    /// </summary>
    internal class OcrLanguage : IOcrLanguage
    {
        /// <summary>文書OCR言語IF</summary>
        private dynamic _entity;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="entity">文書OCR言語IF</param>
        public OcrLanguage(object entity)
        {
            _entity = entity;
        }

        /// <summary>
        /// 文書OCR言語ID」取得
        /// </summary>
        public string OcrLanguageId
        {
            get
            {
                return _entity.OcrLanguageId;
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
    }
}
