/*
 * Holds the current application state and runs it one step per Execute call. The constructor picks
 * the first state from whether this process got the model's mutex: the owner starts processing,
 * and any other process hands its job over through AddJobState.
 */
using SybevanAction.Model.State.Concrete;
using PelreLin.Common;
using PelreLin.Common.Log;
using PelreLin.Model.Job;

namespace SybevanAction.Model.State
{
    internal class StateContext
    {
        #region Fields
        private IApplicationState _state;

        public StateContext(
            ActionJob job
            )
        {
            Logger.WriteInfo("StateContext.StateContext: Start");

            if ( App.AppMutex.GetHandle() )
            {
                this.SetState(new StartProcessState(job));
            }
            else
            {
                // アクションが起動していたら、ジョブを登録して終了
                this.SetState(new AddJobState(job));
            }
        }

        public bool Execute()
        {
            return _state.Execute(this);
        }

        public void SetState(IApplicationState state)
        {
            _state = state;
        }
        #endregion
    }
}
