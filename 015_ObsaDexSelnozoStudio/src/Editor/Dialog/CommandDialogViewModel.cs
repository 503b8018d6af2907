using System;
using System.Collections.ObjectModel;
using ObsaDex.SelnozoStudio.Editor.Command;

namespace ObsaDex.SelnozoStudio.Editor.Dialog
{
	/// <summary>
	/// Texts and command links of a CommandDialog. Choosing a link records its Data in
	/// SelectedCommandData and raises CommandSelected, on which the dialog closes.
	/// </summary>
	public class CommandDialogViewModel
	{
		public CommandDialogViewModel()
		{
			Buttons = new ObservableCollection<CommandButtonViewModel>();
		}

		public string Header { get; set; }

		public string Caption { get; set; }

		public string Instruction { get; set; }

		public ObservableCollection<CommandButtonViewModel> Buttons { get; private set; }

		public object SelectedCommandData { get; private set; }

		public event EventHandler CommandSelected;

		public void AddButton(CommandButtonViewModel button)
		{
			button.Command = new RelayCommand(() => Select(button), () => button.Enabled);
			Buttons.Add(button);
		}

		private void Select(CommandButtonViewModel button)
		{
			SelectedCommandData = button.Data;
			EventHandler handler = CommandSelected;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
