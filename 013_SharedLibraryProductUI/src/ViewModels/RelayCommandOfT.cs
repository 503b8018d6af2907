using System;
using System.Windows.Input;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// Command that runs the action it is given with the command parameter, cast to T.
	/// </summary>
	public class RelayCommand<T> : ICommand
	{
		private readonly Action<T> _execute;

		public RelayCommand(Action<T> execute)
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
			_execute((T)parameter);
		}
	}
}
