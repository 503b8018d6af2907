/*
 * Adapts a parameterless action and an optional parameterless predicate to WPF's ICommand; both
 * ignore the command parameter. CanExecuteChanged is routed to CommandManager.RequerySuggested, so
 * the predicate is asked again whenever WPF requeries its commands.
 */
namespace ObsaDex.SelnozoStudio.Editor.Command
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Command that runs the given action while the given predicate allows it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            // A null action is rejected here so that Execute needs no check; a null predicate is
            // allowed and means the command is always enabled.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
