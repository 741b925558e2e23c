/*
 * Top-level serialized container that holds one OptionAtLogin and keeps unknown members through
 * ExtensionData.
 */
namespace PelreLin.Model.UserSetting.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// スキャン設定値クラス
    /// </summary>
    [DataContract]
    public class ScanToDphOption : IExtensibleDataObject
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ScanToDphOption()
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
            // Creating OptionAtLogin here also gives it its own defaults. During deserialization,
            // this object is replaced if the stored data contains the member.
            this.OptionAtLogin = new OptionAtLogin();
        }

        /// <summary>
        /// ログイン時ローカル設定値「OptionAtLogin」
        /// </summary>
        [DataMember]
        public OptionAtLogin OptionAtLogin { get; set; }

        /// <summary>
        /// 拡張データオブジェクト
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
