namespace SybevanAction.Model.State
{
    /// <summary>
    /// One step of the action's state machine. StateContext calls Execute repeatedly until it
    /// returns false.
    /// </summary>
    internal interface IApplicationState
    {
        /// <summary>
        /// 状態ごとの処理を実行
        /// </summary>
        /// <returns>
        /// true : 次の状態へ進む
        /// false: アプリケーション終了
        /// </returns>
        bool Execute(StateContext context);
    }
}
