/*
 * Wraps an IScanAction whose id must equal "ScanToEmail"; this action has no settings or info
 * view. Execute builds a parameter dictionary from the owner window and the job's saved files,
 * which are ordered by index and joined to the save folder. It then logs the parameters and runs
 * the wrapped action synchronously on the UI thread, returning its Boolean result.
 */
namespace PelreLin.Model.ImageAction.Actions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Controls;
    using PelreLin.Common;
    using PelreLin.Common.Log;
    using PelreLin.Model.Job;
    using PelreLin.Model.Job.Data;
    using PelreLin.Model.SybevanCommon.Interface;
    using PelreLin.Multilingual;

    public class ScanToEmailAction : IImageAction
    {
        private IScanAction _action;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanToEmailAction" /> class.
        /// </summary>
        /// <param name="action">Scan action</param>
        public ScanToEmailAction(IScanAction action)
        {
          // Rejects any wrapped action whose id is not exactly "ScanToEmail".
          if (ScanToEmailAction.IsSupported(action.ScanActionId) == false)
            {
                throw new ArgumentException("action");
            } // if
            _action = action;
        } // ScanToEmailAction

        #endregion Constructor

        #region Public Property

        public ImageActionType Type
        {
            get { return ImageActionType.ScanToEmail; }
        }

        public String DisplayName
        {
            get
            {
                return Resources.UID_ACTIONLIST_TEXT_SCANTOEMAIL;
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
            Logger.WriteInfo("ScanToEmailAction.Execute: Start");
            // A null window or job throws instead of returning false.
            if ((window == null) || (job == null))
            {
                throw new ArgumentException("window, job");
            } // if

            Dictionary<String, Object> param = new Dictionary<String, Object>();
            param.Add(ActionParameterKey.ACTIONKEY_WINDOW, window);

            // Uses the saved files, not the temporary ones. They are sorted by Index, so entries
            // with indices 2, 0, 1 come out as 0, 1, 2, and each name is joined to the save folder
            // with Path.Combine. The query is deferred and runs when the list below is built.
            IEnumerable<String> imagePathList = job.SaveFileInfo.FileInfoArray.OrderBy(fileInfo => fileInfo.Index).Select(fileInfo => Path.Combine(job.SaveFileInfo.FolderPath, fileInfo.Name));
            param.Add(ActionParameterKey.ACTIONKEY_IMAGEPATH_LIST, new List<String>(imagePathList));

            this.OutputParameters(job, param);

            // Runs the wrapped action on the UI thread, inline if already on it, and unboxes its
            // result to Boolean.
            return (Boolean)TaskHelper.RunInUiThreadSync(new Func<Boolean>(() =>
            {
                return _action.Execute(param, token);
            }));
        } // Execute

        /// <summary>
        /// Writes the parameters to the log. Any exception is logged and swallowed, so logging
        /// cannot stop Execute.
        /// </summary>
        private void OutputParameters(ActionJob job, Dictionary<String, Object> param)
        {
            try
            {
                Logger.WriteInfo("Pamaeter output:");
                Logger.WriteInfo("------------------------------------------");
                foreach (KeyValuePair<String, Object> keyValue in param)
                {
                    if (keyValue.Key == ActionParameterKey.ACTIONKEY_IMAGEPATH_LIST)
                    {
                        Logger.WriteInfo("ACTIONKEY_IMAGEPATH_LIST");
                        foreach (String path in job.TemporaryFileInfo.OrderdFilePathArray)
                        {
                            Logger.WriteInfo("  Value: {0}", path);
                        } // for
                    }
                    else
                    {
                        Logger.WriteInfo("Key: {0}, Value: {1}", keyValue.Key, keyValue.Value ?? "null");
                    } // if - else
                } // for
                Logger.WriteInfo("------------------------------------------");
            }
            catch (System.Exception ex)
            {
                Logger.WriteError(ex, "OutputParameters: Exception");
            } // try - catch
        } // OutputParameters
        #endregion Public Method

        #region Static Method

        /// <summary>
        /// Exact, case-sensitive match with the enum name; a null id gives false.
        /// </summary>
        public static Boolean IsSupported(String id)
        {
            return (id == ImageActionType.ScanToEmail.ToString());
        } // IsSupported

        #endregion Static Method

        #region INotifyPropertyChanged members

        /// <summary>
        /// The selection flag is stored through the SetProperty helper under the name "IsSelected".
        /// </summary>
        public Boolean IsSelected
        {
          get
          {
            return _isSelected;
          } // get
          set {
           
            this.PropertyChanged.SetProperty(this, ref _isSelected, value, "IsSelected");
          } // set
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private bool _isSelected;

        #endregion INotifyPropertyChanged members
    } // ScanToEmailAction
}
