namespace ClonerMetro.Common.CommandFile
{
    /// <summary>
    /// プリンタの更新状態
    /// </summary>
    public enum UPDATE_STATUS
    {
        STATUS_NORMAL = 0,
        STATUS_UPDATED = 1
    }

    /// <summary>
    /// Widgetボタンに表示する操作
    /// </summary>
    public enum DISPLAY_BUTTON
    {
        /// <summary>
        /// 操作なし (既定値)
        /// </summary>
        BUTTON_NONE = 0,
        BUTTON_INSTALL,
        BUTTON_UNINSTALL,
        BUTTON_UPDATE,
        BUTTON_UNINSTALL_MSG,
        MESSAGE_UPDATE
    }

    /// <summary>
    /// Widgetの取得元
    /// </summary>
    public enum WIDGET_MODE
    {
        WIDGET_NONE = 0,
        WIDGET_PRINTER,
        WIDGET_SERVER
    }

    /// <summary>
    /// バージョン比較の結果
    /// </summary>
    public enum VERSION_COMPARE
    {
        VERSION_EQUAL = 0,
        VERSION_SUPPORT,
        VERSION_NOT_SUPPORT
    }

    /// <summary>
    /// Install/Uninstall/Updateの結果
    /// </summary>
    public enum UPDATE_RESULT
    {
        /// <summary>
        /// 処理なし
        /// </summary>
        PROCESS_NONE = 0,
        /// <summary>
        /// 初期状態 (処理なしと同じ値)
        /// </summary>
        UPDATE_INIT = PROCESS_NONE,
        INSTALL_SUCCESS,
        INSTALL_FAIL,
        UPDATE_SUCCESS,
        UPDATE_FAIL,
        UNINSTALL_SUCCESS,
        UNINSTALL_FAIL
    }

    /// <summary>
    /// Widgetボタンの表示モード
    /// </summary>
    public enum DISPLAY_MODE
    {
        MODE_NORMAL = 0,
        MODE_OVERVIEW,
        BUTTON_SHOW_ONLY
    }
}
