/*
 * Works out which image action the current job should run, either from the saved per-device action
 * setting or from a selection dialog, and hands that action to the next state. Execute loads the
 * action and model settings, asks NeedToShowDialog, and then either shows the dialog or reuses the
 * saved action type. SetNextState builds the action and sends configurable ones to
 * ActionConfigrationState and the rest straight to ExecuteActionState. The job, token and action
 * information come from the shared ProcessContext, and a cancellation, a cancelled dialog or any
 * failure leads to EndProcessState.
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
using System.Threading;

namespace SybevanAction.Model.State.Concrete
{
    /// <summary>
    /// Show dialog to select action or set specified action reference to use setting, then set next state
    /// </summary>
    class SelectActionState : IApplicationState
    {
        #region Member Variables

        /// <summary>
        /// True when the caller requires the selection dialog, as ActionConfigrationState does
        /// after a logout; the value is also passed to the dialog's view model.
        /// </summary>
        private bool _needToShow;

        /// <summary>
        /// Shared process context through which this state reads the job, the cancellation token
        /// and the action information.
        /// </summary>
        private ProcessContext pContext = ProcessContext.Current;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize instance.
        /// </summary>
        /// <param name="needToShow">Indicates if dialog need to show</param>
        public SelectActionState(bool needToShow)
        {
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
            try
            {
                pContext.ThrowIfCancellationRequested();
                WindowManager.Current.ShowProcessing(pContext.CheckCancelAction);
                ActionUserSetting actionSetting = this.GetActionSetting(pContext.Job.DeviceId);
                ModelUserSetting modelSetting = this.GetModelSetting(App.Model);

                if (this.NeedToShowDialog(context, actionSetting, modelSetting))
                {
                    // This is only a starting value, since the dialog overwrites it through the
                    // ref argument before it is used.
                    ImageActionType actionType = ImageActionType.ScanToEmail;
                    bool dialogResult = this.ShowSelectActionDialog(ref actionType, ref actionSetting, ref modelSetting);

                    if (dialogResult)
                    {
                        // dialogShown is true here, so a configurable action also shows its
                        // configuration dialog.
                        this.SetNextState(actionType, context, true);
                    }
                    else
                    {
                        // A cancelled selection dialog ends the job without running anything.
                        context.SetState(new EndProcessState());
                    }
                }
                else
                {
                    // actionSetting cannot be null here, because NeedToShowDialog returns true
                    // whenever it is null.
                    this.SetNextState(actionSetting.ActionType, context, false);
                }
            }
            catch (OperationCanceledException)
            {
                Logger.WriteInfo("SelectActionState.Execute:OperationCanceledException");
                WindowManager.Current.DeleteAllWindow();
                context.SetState(new EndProcessState());
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "SelectActionState.Execute:Exception");
                WindowManager.Current.DeleteAllWindow();
                WindowManager.Current.ShowConfirmation(Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
                context.SetState(new EndProcessState());
                return true;
            }

            return true;
        }

        /// <summary>
        /// Indicates wether need to show action selection dialog
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="actionSetting">Action setting</param>
        /// <param name="modelSetting">Model setting</param>
        /// <returns>If true need to show</returns>
        private bool NeedToShowDialog(StateContext context, ActionUserSetting actionSetting, ModelUserSetting modelSetting)
        {
            // The first check that holds shows the dialog: a forced request, a setting that failed
            // to load, a saved type the factory cannot build, then a missing model setting or one
            // asking for the dialog again. Example: _needToShow false, both settings loaded, the
            // saved type builds and IsShowActionDialogNext false, so the saved type is used
            // without the dialog.
            if (_needToShow)
            {
                // There is request to show dialog
                Logger.WriteInfo("SelectActionState.Execute: Request from previous state");
                return true;
            }

            if (actionSetting == null)
            {
                // User does not use action referece
                Logger.WriteInfo("SelectActionState.Execute: User action is not set");
                return true;
            }

            // The action is built here only to test the saved type; SetNextState builds it again
            // from a new factory.
            if (GetImageAction(actionSetting.ActionType) == null)
            {
                // Failed to get action
                Logger.WriteInfo("SelectActionState.Execute: Action is not found");
                return true;
            }

            if (modelSetting == null || modelSetting.IsShowActionDialogNext)
            {
                // Setting not found, use as reference next time
                Logger.WriteInfo("SelectActionState.Execute: Show dialog (ModelSetting null = {0})", modelSetting == null);
                return true;
            }

            // For a saved type that depends on CSB, a login is attempted before the dialog is
            // skipped, and the dialog stays skipped whatever the login result.
            if (actionSetting.ActionType.IsDependsCsb())
            {
                this.TryLogin(pContext.Cts.Token);
            }


            Logger.WriteInfo("SelectActionState.Execute: Skip dialog");
            return false;
        }

        /// <summary>
        /// Set next state
        /// </summary>
        /// <param name="actionType">Action type</param>
        /// <param name="context">Context</param>
        private void SetNextState(ImageActionType actionType, StateContext context, bool dialogShown)
        {
            // A type that cannot be built throws here, and the general catch in Execute turns that
            // into the failure message and EndProcessState.
            IImageAction action = this.GetImageAction(actionType);
            if (action == null)
            {
                throw new Exception("SelectActionState.SetNextState: action not found");
            }

            // Only configurable actions go through the extra configuration state; the others run
            // directly.
            if (action is IConfiguratableImageAction)
            {
                context.SetState(new ActionConfigrationState(action as IConfiguratableImageAction, dialogShown));
            }
            else
            {
                context.SetState(new ExecuteActionState(action));
            }
        }

        /// <summary>
        /// Login CSB if is not logined
        /// </summary>
        private bool TryLogin(CancellationToken token)
        {
            // LoginAsync is started only when not already logged in and is run synchronously
            // through TaskHelper.RunSync with the job's token.
            if (!SybevanService.Current.IsLogined)
            {
                Logger.WriteInfo("SelectActionState.Execute: Try to login");
                TaskHelper.RunSync(SybevanService.Current.LoginAsync(token), token);
            }

            Logger.WriteInfo("SelectActionState.Execute: Login status = {0}", SybevanService.Current.IsLogined);
            return SybevanService.Current.IsLogined;
        }

        /// <summary>
        /// Get action
        /// </summary>
        /// <param name="actionType">Action type</param>
        /// <returns>Image action</returns>
        private IImageAction GetImageAction(ImageActionType actionType)
        {
            try
            {
                // Each call builds a new factory from the context's action information and token,
                // and any exception from it is logged and returned as null.
                var factory = new ImageActionFactory(pContext.ActionInfo, pContext.Cts.Token);
                return factory.GetImageAction(actionType);
            }
            catch (Exception ex)
            {
                PelreLin.Common.Log.Logger.WriteError(ex, "SelectActionState.GetImageAction: Exception");
                return null;
            }
        }

        /// <summary>
        /// Show dialog to select action
        /// </summary>
        /// <param name="actionType">Action type selected from dialog</param>
        /// <param name="actionSetting">Saved action setting if exists</param>
        /// <param name="modelSetting">Saved model setting if exists</param>
        /// <returns>True if pressed ok button, otherwise false</returns>
        private bool ShowSelectActionDialog(ref ImageActionType actionType, ref ActionUserSetting actionSetting, ref ModelUserSetting modelSetting)
        {
            // The view model also receives _needToShow, takes over both settings, and the caller's
            // references are then cleared to null.
            var vm = new SelectActionVm(pContext.Job.DeviceId, App.Model, this.pContext.ActionInfo, pContext.Cts.Token, this._needToShow);
            vm.ApplyUserSetting(actionSetting, modelSetting);
            actionSetting = null;
            modelSetting = null;

            var view = TaskHelper.RunInUiThreadSync(new Func<SelectActionView>(() => { return new SelectActionView() { DataContext = vm }; })) as SelectActionView;
            // Cancellation is checked after the view exists and before it is shown.
            pContext.ThrowIfCancellationRequested();

            // Save user setting if action was processed
            vm.AutoSaveOnParameterChanged = true;

            WindowManager.Current.DeleteAllWindow();
            WindowManager.Current.ShowUserControl(view, ProcessContext.Current.CheckCancelAction, null);

            // Auto-save covers only the time the dialog is shown.
            vm.AutoSaveOnParameterChanged = false;

            // The current list item's type is read even when the dialog was cancelled, but Execute
            // uses it only when DialogResult is true.
            actionType = vm.ActionListVm.CurrentImageAction.Type;
            return vm.DialogResult;
        }

        /// <summary>
        /// Get saved action setting
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>Action setting</returns>
        private ActionUserSetting GetActionSetting(string deviceId)
        {
            // A new setting is returned even without local data; only an exception gives null,
            // which NeedToShowDialog treats as no saved action.
            try
            {
                var actionSetting = new ActionUserSetting(deviceId);
                if (actionSetting.HasLocalData)
                {
                    actionSetting.Load(App.Model);
                }

                return actionSetting;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "SelectActionState.GetActionSetting: Exception");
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
            // Same pattern for the per-model setting, and a null result here also forces the
            // dialog.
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
                Logger.WriteError(ex, "SelectActionState.GetModelSetting: Exception");
                return null;
            }
        }

        #endregion
    }
}
