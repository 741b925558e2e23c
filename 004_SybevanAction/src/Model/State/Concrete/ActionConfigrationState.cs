/*
 * Decides whether the user must see the configuration dialog for a configurable image action,
 * shows the dialog when needed, and picks the next state from the outcome. Execute loads the
 * per-device action setting and the per-model setting, initializes the action with the action
 * setting, and asks NeedToShowDialog. A true answer goes through ShowActionConfigurationDialog to
 * ExecuteActionState, EndProcessState or back to SelectActionState. A false answer goes straight
 * to ExecuteActionState with the held action. The job, cancellation source and cancel callback
 * come from the shared ProcessContext, any failure or cancellation inside Execute ends in
 * EndProcessState, and Execute returns true on every path.
 */
using SybevanAction.Common;
using SybevanAction.View;
using PelreLin.Common;
using PelreLin.Common.Log;
using PelreLin.Model.ImageAction;
using PelreLin.Model.SybevanCommon;
using PelreLin.Model.UserSetting;
using PelreLin.Multilingual;
using System;

namespace SybevanAction.Model.State.Concrete
{
    /// <summary>
    /// Set action settings and execute with that settings
    /// </summary>
    class ActionConfigrationState : IApplicationState
    {
        #region Member Variables

        /// <summary>
        /// Action handed over by SelectActionState; it is executed as is when the dialog is
        /// skipped, while after the dialog the action to execute is read back from the view model
        /// instead.
        /// </summary>
        private IConfiguratableImageAction _action;

        /// <summary>
        /// SelectActionState sets this to true when its selection dialog was shown, and a true
        /// value makes NeedToShowDialog return true before any saved setting is looked at.
        /// </summary>
        private bool _needToShow;

        /// <summary>
        /// Taken from ProcessContext.Current when the state is created;
        /// ShowActionConfigurationDialog reads the job and cancellation token through it.
        /// </summary>
        private ProcessContext pContext = ProcessContext.Current;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize instance.
        /// </summary>
        /// <param name="action">Action to execute</param>
        /// <param name="needToShow">Indicates if dialog need to show</param>
        public ActionConfigrationState(IConfiguratableImageAction action, bool needToShow)
        {
            // A null action is rejected here so Execute and NeedToShowDialog can call into _action
            // without further checks.
            if (action == null)
            {
                throw new ArgumentException("ActionConfigrationState.ActionConfigrationState: action");
            }

            _action = action;
            _needToShow = needToShow;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Execute state
        /// </summary>
        /// <param name="context">Current state context</param>
        /// <returns>Always true</returns>
        public bool Execute(StateContext context)
        {
            ProcessContext pContext = ProcessContext.Current;
            try
            {
                // A cancel requested before this state ran stops it before any UI work, and the
                // OperationCanceledException handler below moves to EndProcessState.
                pContext.ThrowIfCancellationRequested();
                // The processing screen gets the context's CheckCancelAction, so the user can ask
                // to cancel while the settings load.
                WindowManager.Current.ShowProcessing(pContext.CheckCancelAction);

                // GetActionSetting returns a new setting even without saved data and returns null
                // only when creating or loading it threw; NeedToShowDialog treats that null as a
                // reason to show the dialog.
                ActionUserSetting actionSetting = this.GetActionSetting(pContext.Job.DeviceId);
                ModelUserSetting modelSetting = this.GetModelSetting(App.Model);
                // The action is initialized with the possibly null setting before NeedToShowDialog
                // reads its CanExecute.
                _action.Initialize(actionSetting);

                if (this.NeedToShowDialog(context, actionSetting, modelSetting))
                {
                    IImageAction action;
                    // Both settings are passed by ref and come back null, so they must not be used
                    // after this call.
                    var dialogResult = this.ShowActionConfigurationDialog(out action, ref actionSetting, ref modelSetting);

                    switch (dialogResult)
                    {
                        // Ok runs the action produced by the dialog's view model, which is not
                        // necessarily the one held in _action.
                        case ActionConfigurationDialogResult.Ok:
                            context.SetState(new ExecuteActionState(action));
                            break;
                        case ActionConfigurationDialogResult.Cancel:
                            context.SetState(new EndProcessState());
                            break;
                        // Logout goes back to SelectActionState with needToShow set, so the
                        // selection dialog is shown again instead of reusing the saved action
                        // type.
                        case ActionConfigurationDialogResult.Logout:
                            context.SetState(new SelectActionState(true));
                            break;
                        default:
                            // An unexpected result falls into the general catch below, which shows
                            // the failure message and ends the process.
                            throw new Exception("Unknwon ActionConfigurationDialogResult");
                    }
                }
                else
                {
                    // With the dialog skipped, the held action runs with the saved setting it was
                    // initialized with.
                    context.SetState(new ExecuteActionState(_action));
                }
            }
            catch (OperationCanceledException)
            {
                Logger.WriteInfo("ActionConfigurationState.Execute:OperationCanceledException");
                // Windows are removed before moving on so the processing screen or dialog does not
                // stay on screen after the cancel.
                WindowManager.Current.DeleteAllWindow();
                context.SetState(new EndProcessState());
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ActionConfiguration.Execute:Exception");
                WindowManager.Current.DeleteAllWindow();
                // Only errors other than cancellation show the failure message; a user cancel ends
                // without one.
                WindowManager.Current.ShowConfirmation(Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
                context.SetState(new EndProcessState());
                return true;
            }

            return true;
        }

        /// <summary>
        /// Indicates wether need to show action configuration dialog
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="actionSetting">Action setting</param>
        /// <param name="modelSetting">Model setting</param>
        /// <returns>If true need to show</returns>
        private bool NeedToShowDialog(StateContext context, ActionUserSetting actionSetting, ModelUserSetting modelSetting)
        {
            // The checks run in order and the first that holds shows the dialog: a forced request,
            // a missing action setting, an action that cannot execute, then a missing model
            // setting or one asking for the dialog next time. Example: _needToShow false, both
            // settings loaded, CanExecute true and IsShowActionDialogNext false pass every check,
            // so the dialog is skipped.
            if (_needToShow)
            {
                // There is request to show dialog
                Logger.WriteInfo("ActionConfigrationState.Execute: Request from previous state");
                return true;
            }

            if (actionSetting == null)
            {
                // User does not use action referece
                Logger.WriteInfo("ActionConfigrationState.Execute: User action is not set");
                return true;
            }

            if (!_action.CanExecute)
            {
                Logger.WriteInfo("ActionConfigrationState.CheckCsbAction: Cannot execute action");
                return true;
            }

            // modelSetting is null only when creating or loading it threw; a true
            // IsShowActionDialogNext on a loaded setting also brings the dialog up.
            if (modelSetting == null || modelSetting.IsShowActionDialogNext)
            {
                // Setting not found, use as reference next time
                Logger.WriteInfo("SelectActionState.Execute: Show dialog (ModelSetting null = {0})", modelSetting == null);
                return true;
            }

            Logger.WriteInfo("ActionConfigrationState.CheckCsbAction: Skip dialog");
            return false;
        }

        /// <summary>
        /// Get configured action and next state from dialog
        /// </summary>
        /// <param name="action">Configured action</param>
        /// <param name="actionSetting">Speficied action setting</param>
        /// <param name="modelSetting">Saved model setting</param>
        /// <returns>Dialog result</returns>
        private ActionConfigurationDialogResult ShowActionConfigurationDialog(out IImageAction action, ref ActionUserSetting actionSetting, ref ModelUserSetting modelSetting)
        {
            // The view model gets the action, device id, model and the job's token, then takes
            // over both settings; clearing the ref arguments afterwards leaves the caller holding
            // null.
            var vm = new ActionConfigurationVm(_action, pContext.Job.DeviceId, App.Model, pContext.Cts.Token);
            vm.ApplyUserSetting(actionSetting, modelSetting);
            actionSetting = null;
            modelSetting = null;

            // The view is built through TaskHelper.RunInUiThreadSync with the view model as its
            // DataContext, and the result is cast back to the view type.
            var view = TaskHelper.RunInUiThreadSync(new Func<ActionConfigurationView>(() => { return new ActionConfigurationView() { DataContext = vm }; })) as ActionConfigurationView;

            // Account info stays null unless the view model reports a login; when logged in, the
            // window gets the account name and the view's btnLogOut_Click as its logout handler.
            CsbAccountInfo csbAccountInfo = null;
            if (vm.IsLogined)
            {
                csbAccountInfo = new CsbAccountInfo()
                {
                    AccountName = vm.CsbAccountName,
                    OnLogoutButtonClicked = view.btnLogOut_Click
                };
            }

            // Checked after the view is built and before anything is shown, so a cancel made
            // during loading never displays the dialog.
            pContext.ThrowIfCancellationRequested();

            // Save user setting if action was processed
            vm.AutoSaveOnParameterChanged = true;

            // The processing screen and any other windows are cleared before the dialog is shown.
            WindowManager.Current.DeleteAllWindow();
            WindowManager.Current.ShowUserControl(view, ProcessContext.Current.CheckCancelAction, csbAccountInfo);
            // Auto-save is switched on only around ShowUserControl, so parameter changes are saved
            // while the dialog is up but not while the view model is read afterwards.
            vm.AutoSaveOnParameterChanged = false;

            // Get action from view model
            action = vm.Action;
            return vm.DialogResult;
        }

        /// <summary>
        /// Get saved action setting
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>Action setting</returns>
        private ActionUserSetting GetActionSetting(string deviceId)
        {
            // Any exception while creating or loading is logged and turned into null, so a broken
            // saved setting brings up the dialog instead of failing the job.
            try
            {
                var actionSetting = new ActionUserSetting(deviceId);
                // Without local data the new, unloaded setting is returned rather than null.
                if (actionSetting.HasLocalData)
                {
                    actionSetting.Load(App.Model);
                }

                return actionSetting;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ActionConfigurationState.GetActionSetting: Exception");
                return null;
            }
        }

        /// <summary>
        /// Get saved model setting
        /// </summary>
        /// <param name="model">Model</param>
        /// <returns>Model setting</returns>
        private ModelUserSetting GetModelSetting(string model)
        {
            // Same pattern for the per-model setting, which is loaded without the model argument;
            // a null result here also forces the dialog.
            try
            {
                var modelSetting = new ModelUserSetting(model);
                if (modelSetting.HasLocalData)
                {
                    modelSetting.Load();
                }

                return modelSetting;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ActionConfigurationState.GetModelSetting: Exception");
                return null;
            }
        }

        #endregion
    }
}
