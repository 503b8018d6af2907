// Stand-in for Microsoft.Expression.Interactions' ActionCommand (the library is not served): an
// ICommand that runs the action it is given.
using System;
using System.Windows.Input;

namespace Microsoft.Expression.Interactivity.Core
{
    public sealed class ActionCommand : ICommand
    {
        private readonly Action<object> _action;

        public ActionCommand(Action action)
            : this(parameter => action())
        {
        }

        public ActionCommand(Action<object> action)
        {
            _action = action;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _action(parameter);
        }
    }
}
