/*
 * Presents the speech-to-text choice as a CommandDialog. The constructor copies the texts of a
 * SpeechToTextViewModel into a CommandDialogViewModel and turns its two options, entire and
 * selected, into command links, added in that order. ShowDialog runs the dialog modally, and
 * SelectedOption then reads back the Data of the link that was chosen.
 */
using System.Windows;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorUI;

namespace ObsaDex.SelnozoStudio.Editor.Dialog
{
	// based off the SmartFocusDialogFallback
	public class SpeechToTextDialogFallback
	{
		public SpeechToTextDialogFallback()
		{
			SpeechToTextViewModel viewModel = new SpeechToTextViewModel();

			InternalDialogModel = new CommandDialogViewModel
			{
				Header = viewModel.Header,
				Caption = viewModel.Caption,
				Instruction = viewModel.Instruction
			};

			CommandButtonViewModel optionEntire = new CommandButtonViewModel
			{
				Caption = viewModel.OptionEntire.Caption,
				Instruction = viewModel.OptionEntire.Instruction,
				Enabled = viewModel.OptionEntire.Enabled,
				Data = viewModel.OptionEntire.Data
			};

			// AddButton gives the button the command that records its Data, so buttons have to be
			// added through it rather than straight into Buttons.
			InternalDialogModel.AddButton(optionEntire);

			CommandButtonViewModel optionSelected = new CommandButtonViewModel
			{
				Caption = viewModel.OptionSelected.Caption,
				Instruction = viewModel.OptionSelected.Instruction,
				Enabled = viewModel.OptionSelected.Enabled,
				Data = viewModel.OptionSelected.Data
			};

			InternalDialogModel.AddButton(optionSelected);

			InternalDialog = new CommandDialog();
			// Setting DataContext is what subscribes the dialog to CommandSelected, so choosing a
			// link closes it with true.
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
		
		public SpeechToTextOption SelectedOption
		{
			get
			{
				// Each button's Data is a boxed SpeechToTextOption. The cast only holds once a
				// button has set SelectedCommandData, so read this only after ShowDialog returned
				// true.
				return (SpeechToTextOption)InternalDialogModel.SelectedCommandData;
			}
		}
		#endregion
	}
}
