/*
 * Holds file options and a list of save locations for serialization. One Initialize, shared by the
 * constructor and the OnDeserializing hook, sets the defaults, so members missing from stored data
 * keep them. ExtensionData keeps any members this type does not know.
 */
namespace PelreLin.Model.UserSetting.Data
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// ログアウト時ローカル設定値クラス
    /// </summary>
    public class OptionAtLogout : IExtensibleDataObject
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OptionAtLogout()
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
            FileInfo = new SaveFileInfo();
            // Both new and deserialized objects start with an empty list, not null.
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
        /// 拡張データオブジェクト
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

}
