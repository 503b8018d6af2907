/*
 * Builds a WPF CommandDialog offering the same two choices as the task-dialog path. It copies each
 * choice's captions, instructions, enabled flags and Data values from a fresh SmartFocusViewModel
 * into a CommandButtonViewModel. SmartFocusDialog sets the owner on InternalDialog, calls
 * ShowDialog, and reads SelectedOption only after a true result.
 */
using System.Windows;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorUI;

namespace ObsaDex.SelnozoStudio.Editor.Dialog
{
	public class SmartFocusDialogFallback
	{
		public SmartFocusDialogFallback()
		{
			SmartFocusViewModel viewModel = new SmartFocusViewModel();

			InternalDialogModel = new CommandDialogViewModel
			{
				Header = viewModel.Header,
				Caption = viewModel.Caption,
				Instruction = viewModel.Instruction
			};

			CommandButtonViewModel optionMerge = new CommandButtonViewModel
			{
				Caption = viewModel.OptionMerge.Caption,
				Instruction = viewModel.OptionMerge.Instruction,
				Enabled = viewModel.OptionMerge.Enabled,
				Data = viewModel.OptionMerge.Data
			};

			InternalDialogModel.AddButton(optionMerge);

			CommandButtonViewModel optionRemoveAll = new CommandButtonViewModel
			{
				Caption = viewModel.OptionRemoveAll.Caption,
				Instruction = viewModel.OptionRemoveAll.Instruction,
				Enabled = viewModel.OptionRemoveAll.Enabled,
				Data = viewModel.OptionRemoveAll.Data
			};

			InternalDialogModel.AddButton(optionRemoveAll);

			InternalDialog = new CommandDialog();
			// Setting the DataContext binds the dialog to the model whose SelectedCommandData
			// SelectedOption later reads.
			InternalDialog.DataContext = InternalDialogModel;
		}

		#region Private Properties
		private CommandDialogViewModel InternalDialogModel { get; set; }
		#endregion

		#region Public Properties
		public CommandDialog InternalDialog { get; set; }
		#endregion

		#region Public Methods
		public bool? ShowDialog()
		{
			return InternalDialog.ShowDialog();
		}
		
		public SmartFocusOption SelectedOption
		{
			get
			{
				// The cast matches the Data given to both buttons here, each of which holds a
				// SmartFocusOption.
				return (SmartFocusOption)InternalDialogModel.SelectedCommandData;
			}
		}
		#endregion
	}
}
