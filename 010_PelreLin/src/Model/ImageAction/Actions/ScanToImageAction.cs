/*
 * Wraps a scan action whose id is ScanToImage as an image action that passes a job's saved image
 * files to that scan action. The constructor rejects any other scan action, using the same
 * IsSupported test the factory applies first. Execute builds a parameter dictionary with the
 * caller's window and the ordered full paths of the saved files, and logs it through
 * OutputParameters. It then runs the wrapped action synchronously on the UI thread and returns its
 * bool result. IsSelected is the only mutable state and reports changes through PropertyChanged.
 */
using PelreLin.Common;
using PelreLin.Common.Log;
using PelreLin.Model.Job;
using PelreLin.Model.Job.Data;
using PelreLin.Model.SybevanCommon.Interface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace PelreLin.Model.ImageAction.Actions
{
    /// <summary>
    /// ScanToImage アクションクラス
    /// </summary>
    public class ScanToImageAction : IImageAction, INotifyPropertyChanged
    {
        #region フィールド

        /// <summary>
        /// スキャンアクションインスタンス
        /// </summary>
        private IScanAction _action;

        /// <summary>
        /// 選択状態
        /// </summary>
        private bool _isSelected;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ScanToImageAction クラスのインスタンスを生成する。
        /// </summary>
        /// <param name="action">スキャンアクション</param>
        public ScanToImageAction(IScanAction action)
        {
            // サポートされるアクションか判別
            if (!ScanToImageAction.IsSupported(action.ScanActionId))
            {
                // 例外
                throw new ArgumentException("action");
            }

            // メンバー変数に保存
            _action = action;
        }

        #endregion

        #region プロパティ
        #region IImageAction

        /// <summary>
        /// アクション種別
        /// </summary>
        public ImageActionType Type
        {
            // Fixed for this class; the factory orders its action list by this type's Index().
            get { return ImageActionType.ScanToImage; }
        }

        /// <summary>
        /// 表示名
        /// </summary>
        public string DisplayName
        {
            get { return Multilingual.Resources.UID_ACTIONLIST_TEXT_SCANTOIMAGE; }
        }

        /// <summary>
        /// アクション情報に表示するUI
        /// </summary>
        public UserControl ActionInfoUi
        {
            // アクション情報は空
            get { return null; }
        }
        #endregion

        #region INotifyPropertyChanged
        /// <summary>
        /// プロパティ変更イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 選択状態
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            // The value is stored through the SetProperty helper with the literal name
            // "IsSelected", which must stay equal to the property name for listeners that check
            // it.
            set { PropertyChanged.SetProperty(this, ref _isSelected, value, "IsSelected"); }
        }
        #endregion
        #endregion

        #region メソッド

        #region IImageAction
        /// <summary>
        /// アクションの実行処理
        /// </summary>
        /// <param name="window">呼び出し元のウィンドウ</param>
        /// <param name="job">JOB情報</param>
        /// <param name="token">キャンセルトークン</param>
        public bool Execute(Window window, ActionJob job, CancellationToken token)
        {
            Logger.WriteInfo("ScanToImageAction.Execute: Start");

            // Both are required: the window goes to the scan action and the job supplies the file
            // list, so a null is rejected before any parameter is built.
            if (window == null || job == null)
            {
                throw new ArgumentException("window, job");
            }

            // パラメータリスト
            Dictionary<string, object> param = new Dictionary<string, object>();

            // 親ウィンドウ
            param.Add(ActionParameterKey.ACTIONKEY_WINDOW, window);

            // 画像ファイルパスリスト
            var pathList = job.SaveFileInfo.FileInfoArray
                .OrderBy(fileInfo => fileInfo.Index)
                .Select(fileInfo => Path.Combine(job.SaveFileInfo.FolderPath, fileInfo.Name));
            // Files are sorted by Index rather than by array order, and each name is joined to the
            // folder. For FolderPath C:\out with entries (2, b.jpg) and (1, a.jpg), the list is
            // C:\out\a.jpg, C:\out\b.jpg.
            param.Add(ActionParameterKey.ACTIONKEY_IMAGEPATH_LIST, new List<string>(pathList));

            // パラメータ出力
            OutputParameters(job, param);
            // アクション実行
            return (bool)TaskHelper.RunInUiThreadSync(new Func<bool>(() => {
                // TaskHelper runs this delegate on the UI thread and waits for it, and its object
                // result is cast back to bool. The cancellation token is passed through unchanged.
                return _action.Execute(param, token);
            }));
        }

        /// <summary>
        /// パラメータ出力処理
        /// </summary>
        /// <param name="job"></param>
        /// <param name="param"></param>
        private void OutputParameters(ActionJob job, Dictionary<string, object> param)
        {
            // Logging here only records diagnostics: any exception is logged and swallowed, so
            // Execute still goes on to run the action.
            try
            {
                Logger.WriteInfo("Pamaeter output:");
                Logger.WriteInfo("------------------------------------------");
                foreach (var pair in param)
                {
                    if (pair.Key == ActionParameterKey.ACTIONKEY_IMAGEPATH_LIST)
                    {
                        Logger.WriteInfo("ACTIONKEY_IMAGEPATH_LIST");
                        // For the path list entry, the logged values come from the job's
                        // TemporaryFileInfo ordered paths, one per line, not from the dictionary
                        // value.
                        foreach (var path in job.TemporaryFileInfo.OrderdFilePathArray)
                        {
                            Logger.WriteInfo("  Value: {0}", path);
                        }
                    }
                    else
                    {
                        // Other values are logged in their string form, and a null value is shown
                        // as the text null.
                        Logger.WriteInfo("Key: {0}, Value: {1}", pair.Key, pair.Value ?? "null");
                    }
                }
                Logger.WriteInfo("------------------------------------------");
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "OutputParameters: Exception");
            }
        }
        #endregion　
        #region static
        /// <summary>
        /// 指定したアクション種別をサポートするか判別する。
        /// </summary>
        /// <param name="id">アクション種別</param>
        /// <returns>サポートする場合はtrue</returns>
        public static bool IsSupported(string id)
        {
            // Compares against the enum member's name as text, so a scan action id must equal
            // ScanToImage exactly, including case.
            return id == ImageActionType.ScanToImage.ToString();
        }

        #endregion

        #endregion

    }
}
