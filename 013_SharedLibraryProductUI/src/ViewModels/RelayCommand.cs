using System;
using System.Windows.Input;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// Command that runs the action it is given; it can always execute, so
	/// CanExecuteChanged never fires.
	/// </summary>
	public class RelayCommand : ICommand
	{
		private readonly Action _execute;

		public RelayCommand(Action execute)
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
			_execute();
		}
	}
}
