using System;
using System.Windows.Input;

namespace Identity.Product.UI.Impl
{
	/// <summary>
	/// A command that runs the delegate it is given, with the command parameter.
	/// </summary>
	public sealed class DelegateCommand : ICommand
	{
		private readonly Action<object> _execute;

		public DelegateCommand(Action<object> execute)
		{
			_execute = execute;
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
			_execute(parameter);
		}
	}
}
