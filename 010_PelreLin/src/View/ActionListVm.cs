/*
 * Builds the list of image actions from an ImageActionFactory and keeps at most one of them
 * flagged as selected. The constructor passes the caller's info and token to the factory, loads
 * the list, asks the factory for a default and selects it. The current action is never stored on
 * its own; CurrentImageAction finds it each time by scanning the IsSelected flags. SetUserSetting
 * moves the selection to the action whose Type matches a saved ActionUserSetting, and
 * SaveUserSetting copies the selected action's Type back into a setting object.
 */
using PelreLin.Common;
using Log = PelreLin.Common.Log;
using PelreLin.Model.ImageAction;
using PelreLin.Model.UserSetting;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace PelreLin.View
{
    /// <summary>
    /// This class is used as ViewModel which is data source of ActionList
    /// </summary>
    public class ActionListVm : INotifyPropertyChanged
    {
        #region private variables
        private CancellationToken _token;
        /// <summary>
        /// Guards the clear-then-select sequence in SetIsSelectProperty, so concurrent calls
        /// through that method cannot interleave their flag changes.
        /// </summary>
        private object _lock = new object();
        private ObservableCollection<IImageAction> _imageActionList = new ObservableCollection<IImageAction>();
        #endregion

        #region Constructor

        public ActionListVm(ImageActionInformation info, CancellationToken token)
        {
            _token = token;
            // The factory gets the same cancellation token that the view model keeps.
            ImageActionFactory factory = new ImageActionFactory(info, token);
            //Get Action List
            ImageActionList = new ObservableCollection<IImageAction>(factory.GetActionList());
            //Set default action
            var defaultAction = factory.GetDefaultAction(ImageActionList);
            //Set action is selected
            SetIsSelectProperty(defaultAction);
        }

        #endregion

        #region Event

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged.RaisePropertyChanged(this, "IConfiguratableImageAction." + e.PropertyName);
        }

        #endregion

        #region Property
        /// <summary>
        /// Image actions filter from setting
        /// </summary>
        public ObservableCollection<IImageAction> ImageActionList
        {
            get
            {
                return _imageActionList;
            }
            set
            {
                PropertyChanged.SetProperty(this, ref _imageActionList, value, "ImageActionList");
            }
        }

        /// <summary>
        /// Get Current selected action
        /// </summary>
        public IImageAction CurrentImageAction
        {
            get
            {
                // The selection is read from the IsSelected flags on every call, so this returns
                // null when the list is empty or nothing is flagged. If several items were
                // flagged, the first one in list order wins.
                return ImageActionList.FirstOrDefault(x => x.IsSelected);
            }
        }

        #endregion

        #region Action 

        public bool SetUserSetting(ActionUserSetting setting)
        {
            Log.Logger.WriteInfo("ActionSettingVm.SetUserSetting: Start");
            if (setting == null)
            {
                return false;
            }

            // This needs an action to be selected already, so it returns false even when the
            // setting's type exists in the list but no default was chosen.
            if (CurrentImageAction != null)
            {
                Log.Logger.WriteInfo("ActionSettingVm.SetUserSetting: Action found (action = {0})", setting.ActionType);
                //Get Action from Action list
                IImageAction action;
                try
                {
                    // First throws when no action has the saved type. The catch turns that into
                    // false, and SetIsSelectProperty is never reached, so the previous selection
                    // stays in place.
                    action = ImageActionList.First(x => setting.ActionType == x.Type);
                    //Set action is selected
                    SetIsSelectProperty(action);
                }
                catch (Exception ex)
                {
                    Log.Logger.WriteError(ex, "ActionSettingVm.SetUserSetting: Action not found");
                    return false;
                }
                return true;
            }
            return false;
        }

        public bool SaveUserSetting(ActionUserSetting setting)
        {
            Log.Logger.WriteInfo("ActionSettingVm.SaveUserSetting: Start");
            if (setting == null)
            {
                return false;
            }

            if (CurrentImageAction != null)
            {
                // Only the action type is written into the caller's setting object; nothing else
                // in it changes.
                setting.ActionType = CurrentImageAction.Type;
                return true;
            }
            else
            {
                Log.Logger.WriteError("ActionSettingVm.SaveUserSetting: Action not set");
                return false;
            }
        }

        /// <summary>
        /// Set IsSelected property of specified action as true
        /// </summary>
        /// <param name="action"></param>
        private void SetIsSelectProperty(IImageAction action)
        {
            lock (_lock)
            {
                // An empty list or a null action leaves every flag untouched. For example, a null
                // default from the factory means nothing gets selected and CurrentImageAction
                // stays null.
                if (ImageActionList.Count == 0 || action == null) 
                {
                    return;
                }
                //Reset IsSelected property for all action
                foreach (var item in ImageActionList)
                {
                    // Every flag is cleared before the target is set, so after a successful call
                    // exactly one action is selected.
                    item.IsSelected = false;
                }
                //Set action is selected
                action.IsSelected = true;
            }
        }
        #endregion
    }
}
