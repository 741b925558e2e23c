/*
 * Data contract holding a file format identifier, a bundling flag and a password. Defaults are set
 * in Initialize, which runs from the constructor and before deserialization, so stored data
 * overrides only the members it contains.
 */
namespace PelreLin.Model.UserSetting.Data
{
    using System.Runtime.Serialization;

    using PelreLin.Model.UserSetting;

    /// <summary>
    /// ファイル情報クラス
    /// </summary>
    [DataContract]
    public class SaveFileInfo : IExtensibleDataObject
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SaveFileInfo()
        {
            Initialize(default(StreamingContext));
        }

        /// <summary>
        /// シリアライズ初期情報設定
        /// </summary>
        /// <param name="context">シリアライズコンテキスト</param>
        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            // The format starts empty, while the bundling and password defaults come from
            // SettingDefault.
            FileFormat = "";
            BundlePage = SettingDefault.BUNDLE_PAGE;
            FilePassword = SettingDefault.FILE_PASSWORD;
        }

        /// <summary>
        /// 送信ファイル形式「FileFormat」
        /// </summary>
        [DataMember]
        public string FileFormat { get; set; }

        /// <summary>
        /// 束ね原稿「BundlePage」
        /// </summary>
        [DataMember]
        public bool BundlePage { get; set; }

        /// <summary>
        /// ファイルパスワード「FilePassword」
        /// </summary>
        [DataMember]
        public string FilePassword { get; set; }

        /// <summary>
        /// 拡張データオブジェクト
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

}
