namespace PelreLin.Model.UserSetting
{
    using PelreLin.Model.ImageAction;

    /// <summary>
    /// ユーザ設定初期定義クラス
    /// </summary>
    public static class SettingDefault
    {
        /// <summary>
        /// ファイル形式：ON｜OFF=ON(PDF)
        /// </summary>
        public static readonly string FILETYPE_ID_IMAGE = "pdf";

        /// <summary>
        /// ファイル形式：OCR(searchable PDF)
        /// </summary>
        public static readonly string FILETYPE_ID_DOCUMENT = "application/pdf;searchable";

        /// <summary>
        /// 束ね原稿：OFF
        /// </summary>
        public static readonly bool BUNDLE_PAGE = false;

        /// <summary>
        /// ファイルパスワード：空=パスワードなし
        /// </summary>
        public static readonly string FILE_PASSWORD = "";

        /// <summary>
        /// 文書OCRの言語:Auto
        /// </summary>
        public static readonly string OCR_LANGUAGE = "Auto";

        /// <summary>
        /// 空白ページ自動削除:OFF
        /// </summary>
        public static readonly bool OCR_REMOVE_BLANK = false;

        /// <summary>
        /// 文書OCRでの画像品質向上:ON
        /// </summary>
        public static readonly bool OCR_IMAGE_ENHANCEMENT = true;

        /// <summary>
        /// 保存先の選択
        /// </summary>
        public static readonly string SAVELOCATION_ID = "PcOrNetwork";

        /// <summary>
        /// 動作実行後に動作選択ダイアログを表示
        /// </summary>
        public static readonly bool IS_SHOW_ACTION_DIALOG = false;

        /// <summary>
        /// 動作選択
        /// </summary>
        public static readonly ImageActionType ACTION_TYPE = ImageActionType.ScanToExplorer;
    }
}
