/*
 * Holds file options, a list of save locations and OCR settings for serialization. The constructor
 * and the OnDeserializing hook share Initialize, so a new object and one being deserialized start
 * from the same defaults, and members absent from stored data keep them. ExtensionData carries
 * unknown members through a read and a write unchanged.
 */
namespace PelreLin.Model.UserSetting.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using PelreLin.Model.UserSetting;

    /// <summary>
    /// ログイン時ローカル設定値クラス
    /// </summary>
    public class OptionAtLogin : IExtensibleDataObject
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OptionAtLogin()
        {
            // default(StreamingContext) is passed only because Initialize has the signature the
            // OnDeserializing hook requires.
            Initialize(default(StreamingContext));
        }

        /// <summary>
        /// シリアライズ初期情報設定
        /// </summary>
        /// <param name="context">シリアライズコンテキスト</param>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            FileInfo = new SaveFileInfo();
            OcrLanguage = SettingDefault.OCR_LANGUAGE;
            OcrImageEnhancement = SettingDefault.OCR_IMAGE_ENHANCEMENT;
            OcrRemoveBlank = SettingDefault.OCR_REMOVE_BLANK;

            // The list starts empty rather than null, so callers can add to it without a check.
            FileLocationList = new List<SaveDirectory>();
        }

        /// <summary>
        /// ファイル情報「FileInfo」
        /// </summary>
        [DataMember]
        public SaveFileInfo FileInfo { get; set; }

        /// <summary>
        /// ファイル保存先情報「FileLocationList」
        /// </summary>
        [DataMember]
        public IList<SaveDirectory> FileLocationList { get; set; }

        /// <summary>
        /// 文書OCR言語「OcrLanguage」
        /// </summary>
        [DataMember]
        public string OcrLanguage { get; set; }

        /// <summary>
        /// 文書OCR画質向上「OcrImageEnhancement」
        /// </summary>
        [DataMember]
        public bool OcrImageEnhancement { get; set; }

        /// <summary>
        /// 空白ページ自動削除「OcrRemoveBlank」
        /// </summary>
        [DataMember]
        public bool OcrRemoveBlank { get; set; }

        /// <summary>
        /// 拡張データオブジェクト
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

}
