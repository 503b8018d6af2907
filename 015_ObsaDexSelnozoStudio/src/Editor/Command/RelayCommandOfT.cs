/*
 * Adapts an action and an optional predicate to WPF's ICommand, and both receive the command
 * parameter cast to T. CanExecuteChanged is routed to CommandManager.RequerySuggested, so WPF
 * decides when the predicate is asked again.
 */
namespace ObsaDex.SelnozoStudio.Editor.Command
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Command that passes its parameter, as T, to the given action while the predicate allows it.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            // A null action is rejected at construction; a null predicate means the command is
            // always enabled.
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
            // The cast throws when the parameter is not a T, and a null parameter only gets
            // through when T is a reference or nullable type.
            return _canExecute == null || _canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }
    }
}
