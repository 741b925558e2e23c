namespace PelreLin.Common
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// Both delegates are fixed at construction; only the CanExecute result can change, and
        /// callers must call RaiseCanExecuteChanged for bound controls to re-query it.
        /// </summary>
        private Func<object, Boolean> _canExecute;
        private Action<Object> _execute;

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommand(Action<Object> execute, Func<Object, bool> canExecute = null)
        {
            // A null execute is rejected here so Execute never needs a null check.
            if (execute == null)
            {
                throw new ArgumentException("execute");
            }

            _execute = execute;
            _canExecute = canExecute;
        } // RelayCommand(Action<Object>, Func<Object, Boolean>)

        public Boolean CanExecute(Object parameter)
        {
            // With no predicate supplied the command is always executable.
            return ((_canExecute == null) || (_canExecute(parameter) == true));
        } // CanExecute

        public event EventHandler CanExecuteChanged;

        public void Execute(Object parameter)
        {
            _execute(parameter);
        } // Execute

        public void RaiseCanExecuteChanged()
        {
            // The handler is invoked on the calling thread, so it must be raised from the UI
            // thread when controls are bound.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            } // if
        } // RaiseCanExecuteChanged
    } // RelayCommand
}
