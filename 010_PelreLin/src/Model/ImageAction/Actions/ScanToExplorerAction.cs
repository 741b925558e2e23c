/*
 * Wraps an IScanAction whose id must equal "ScanToExplorer" and passes it the owner window and the
 * job's save folder; this action has no settings or info view. Execute logs these parameters and
 * runs the wrapped action synchronously on the UI thread, returning its Boolean result.
 */
namespace PelreLin.Model.ImageAction.Actions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using PelreLin.Common;
    using PelreLin.Common.Log;
    using PelreLin.Model.Job;
    using PelreLin.Model.SybevanCommon.Interface;
    using PelreLin.Multilingual;

    public class ScanToExplorerAction : IImageAction
    {
        private IScanAction _action;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanToExplorerAction" /> class.
        /// </summary>
        /// <param name="action">Scan action</param>
        public ScanToExplorerAction(IScanAction action)
        {
            // Rejects any wrapped action whose id is not exactly "ScanToExplorer".
            if (ScanToExplorerAction.IsSupported(action.ScanActionId) == false)
            {
                throw new ArgumentException("action");
            } // if
            _action = action;
        } // ScanToExplorerAction

        #endregion Constructor

        #region Public Property
        public ImageActionType Type
        {
            get { return ImageActionType.ScanToExplorer; }
        }

        public String DisplayName
        {
            get
            {
                return Resources.UID_ACTIONLIST_TEXT_SCANTOEXPLORER;
            } // get
        } // DisplayName

        public UserControl ActionInfoUi
        {
           get
            {
                // This action supplies no info view.
                return null;
            } // get
        } // ActionInfoUi
        #endregion Public Property

        #region Public Method
        public Boolean Execute(System.Windows.Window window, ActionJob job, System.Threading.CancellationToken token)
        {
            Logger.WriteInfo("ScanToExplorerAction.Execute: Start");
            // A null window or job throws instead of returning false.
            if ((window == null) || (job == null))
            {
                throw new ArgumentException("window, job");
            } // if

            Dictionary<String, Object> param = new Dictionary<String, Object>();
            param.Add(ActionParameterKey.ACTIONKEY_WINDOW, window);
            // Only the save folder is passed, under the folder key; no file paths are listed.
            param.Add(ActionParameterKey.ACTIONKEY_FOLDER, job.SaveFileInfo.FolderPath);
            this.OutputParameters(param);

            // Runs the wrapped action on the UI thread, inline if already on it, and unboxes its
            // result to Boolean.
            return (Boolean)TaskHelper.RunInUiThreadSync(new Func<Boolean>(() =>
            {
                return _action.Execute(param, token);
            }));
        } // Execute

        /// <summary>
        /// Logs every key with its value, or "null" if the value is null. Any exception is logged
        /// and swallowed, so logging cannot make Execute fail.
        /// </summary>
        private void OutputParameters(Dictionary<String, Object> param)
        {
            try
            {
                Logger.WriteInfo("Pamaeter output:");
                Logger.WriteInfo("------------------------------------------");
                foreach (KeyValuePair<String, Object> keyValue in param)
                {
                    Logger.WriteInfo("Key: {0}, Value: {1}", keyValue.Key, keyValue.Value ?? "null");
                } // for
                Logger.WriteInfo("------------------------------------------");
            }
            catch (System.Exception ex)
            {
                Logger.WriteError(ex, "OutputParameters: Exception");
            }
        } // OutputParameters
        #endregion Public Method

        #region Static Method

        /// <summary>
        /// Exact, case-sensitive match with the enum name; a null id gives false.
        /// </summary>
        public static Boolean IsSupported(String id)
        {
            return (id == ImageActionType.ScanToExplorer.ToString());
        } // IsSupported

        #endregion Static Method


        #region INotifyPropertyChanged メンバ

        /// <summary>
        /// The selection flag is stored through the SetProperty helper under the name "IsSelected".
        /// </summary>
        public bool IsSelected
        {
          get
          {
            return _isSelected;
          } // get
          set
          {
            this.PropertyChanged.SetProperty(this, ref _isSelected, value, "IsSelected");
          } // set
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _isSelected;
        #endregion
    } // ScanToExplorerAction
}
