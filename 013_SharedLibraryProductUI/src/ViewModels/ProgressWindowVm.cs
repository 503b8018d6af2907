using System;
using System.Windows.Input;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// Backs the progress window of an upload or download: the text it shows, and a cancel that
	/// the host handles through OnCancel.
	/// </summary>
	public class ProgressWindowVm : ViewModelBase
	{
		private string _description;
		private ICommand _cancelCommand;
		public event EventHandler OnCancel;

		public ProgressWindowVm(string description)
		{
			Description = description;
		}

		public string Description
		{
			get { return _description; }
			set
			{
				if (_description == value) return;
				_description = value;
				OnPropertyChanged("Description");
			}
		}

		public ICommand CancelCommand
		{
			get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(Cancel)); }
		}

		private void Cancel()
		{
			if (OnCancel != null)
				OnCancel(this, new EventArgs());
		}
	}
}
