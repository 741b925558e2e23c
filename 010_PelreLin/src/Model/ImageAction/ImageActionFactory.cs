/*
 * Turns the scan actions reported by SybevanService.Current into IImageAction wrappers.
 * CreateImageAction tries each wrapper's IsSupported test in a fixed order and builds the first
 * match, or returns null for an id that none supports. GetActionList applies this to every scan
 * action and sorts the result by action type. GetImageAction picks one action by type, and
 * GetDefaultAction chooses among a built list. The info and token given at construction are kept
 * only to pass to the Dph wrapper.
 */
using PelreLin.Common.Log;
using PelreLin.Model.ImageAction.Actions;
using PelreLin.Model.SybevanCommon;
using PelreLin.Model.SybevanCommon.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PelreLin.Model.UserSetting;

namespace PelreLin.Model.ImageAction
{
    /// <summary>
    /// ImageAction ファクトリ
    /// </summary>
    public class ImageActionFactory
    {
        /// <summary>
        /// Passed only to ScanToDphAction when one is created.
        /// </summary>
        private ImageActionInformation _info;
        /// <summary>
        /// Captured once, so every Dph action built by this factory shares this token.
        /// </summary>
        private CancellationToken _token;

        /// <summary>
        /// ImageActionFactory クラスのインスタンスを生成する。
        /// </summary>
        public ImageActionFactory(ImageActionInformation info, CancellationToken token)
        {
            _info = info;
            _token = token;
        }

        /// <summary>
        /// Action 一覧を作成
        /// </summary>
        /// <returns>Action 一覧</returns>
        public IList<IImageAction> GetActionList()
        {
            // スキャンアクションを取得する
            var scanActionList = SybevanService.Current.GetActions();

            // イメージアクションオブジェクトを設定
            List<IImageAction> imageActionList = new List<IImageAction>();
            // Each scan action is converted in its own try block, so a failing one is logged and
            // skipped without losing the rest, and an unsupported one is left out.
            foreach (var action in scanActionList)
            {
                // 画像アクションを作成
                try
                {
                    IImageAction imageAction = this.CreateImageAction(action);
                    if (imageAction != null)
                    {
                        imageActionList.Add(imageAction);
                    }
                }
                catch (Exception e)
                {
                    Logger.WriteError(e, "ImageActionFactory.GetActionList: Exception");
                }
            }

            // Actionタイプのindex順に並び変える。
            var sortedImageActionList = new List<IImageAction>(
                imageActionList.OrderBy(x => x.Type.Index()));

            // OrderBy is stable, so actions whose types have equal indexes keep the order the
            // service returned them in.
            return sortedImageActionList;
        }

        /// <summary>
        /// 指定した種類の ImageAction を取得
        /// </summary>
        /// <param name="type">ImageAction の種類</param>
        /// <returns>ImageAction</returns>
        public IImageAction GetImageAction(ImageActionType type)
        {
            // スキャンアクションを取得する
            var scanActionList = SybevanService.Current.GetActions();

            // 指定されたスキャンアクションを取得
            var action = scanActionList.First(x => x.ScanActionId == type.ToString());

            // 画像アクションを返却
            return this.CreateImageAction(action);
        }

        /// <summary>
        /// Returns the entry whose type equals SettingDefault.ACTION_TYPE, or else the first entry;
        /// a null or empty list yields null.
        /// </summary>
        public IImageAction GetDefaultAction(IList<IImageAction> list)
        {
            if (list == null)
            {
                return null;
            }

            // デフォルトの設定がある場合はそれを返します。
            var defaultAction = list.FirstOrDefault(x => x.Type == SettingDefault.ACTION_TYPE);
            return defaultAction ?? list.FirstOrDefault();
        }
        
        #region privateメソッド
        /// <summary>
        /// スキャンアクションからイメージアクションを作成する
        /// </summary>
        /// 
        /// <param name="action">スキャンアクション</param>
        private IImageAction CreateImageAction(IScanAction action)
        {
            Logger.WriteInfo("ImageActionFactory.CreateAction: action = {0}", action.ScanActionId);
            IImageAction imageAction = null;

            // The first branch whose IsSupported test accepts the id decides the wrapper type.
            if (ScanToImageAction.IsSupported(action.ScanActionId))
            {
                Logger.WriteInfo("ImageActionFactory.CreateAction: match ScanToImage");
                imageAction = new ScanToImageAction(action);
            }
            else if (ScanToExplorerAction.IsSupported(action.ScanActionId))
            {
                Logger.WriteInfo("ImageActionFactory.CreateAction: match ScanToExplorer");
                imageAction = new ScanToExplorerAction(action);
            }
            else if (ScanToEmailAction.IsSupported(action.ScanActionId))
            {
                Logger.WriteInfo("ImageActionFactory.CreateAction: match ScanToEmaillication");
                imageAction = new ScanToEmailAction(action);
            }
            else if (ScanToDphAction.IsSupported(action.ScanActionId))
            {
                Logger.WriteInfo("ImageActionFactory.CreateAction: match ScanToDph");
                imageAction = new ScanToDphAction(action, _info, _token);
            }

            // Null when no branch matched; GetActionList drops such results, while GetImageAction
            // returns them to its caller.
            return imageAction;
        }
        #endregion
    }
}
