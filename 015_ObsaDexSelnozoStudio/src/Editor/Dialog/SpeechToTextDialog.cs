using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorUI;
using WPFElementsRes;
using System.Windows.Interop;
using System.Windows;

namespace ObsaDex.SelnozoStudio.Editor.Dialog
{
	// based off the SmartFocusDialog
	public class SpeechToTextDialog
	{
		#region Private Members
		private IntPtr _hwndSourceHandle;
		private SpeechToTextViewModel _speechToTextViewModel;
		#endregion

		#region Public Methods
		/// <summary>
		/// This handle owns whichever dialog is shown, keeping the prompt tied to that window.
		/// </summary>
		public SpeechToTextDialog( IntPtr parentHwndSource )
		{
			_hwndSourceHandle = parentHwndSource;
		}

		/// <summary>
		/// Either path returns UndefinedOption on cancel, so callers never need to know which
		/// dialog appeared.
		/// </summary>
		public SpeechToTextOption PromptForApplyOption()
		{
			// If we detect that the user doesn't have a platform that supports the task dialog,
			// we'll just go ahead and show the traditional WPF counterpart as the "fallback" dialog.
			if( TaskDialog.IsPlatformSupported )
			{
				return PromptForApplyOptionNormal();
			}
			else
			{
				return PromptForApplyOptionFallback();
			}
		}

		private SpeechToTextOption PromptForApplyOptionNormal()
		{
			TaskDialog dialog = new TaskDialog
			{
				Caption = this.SpeechToTextViewModel.Header,
				Text = this.SpeechToTextViewModel.Instruction,
				InstructionText = this.SpeechToTextViewModel.Caption,
				Cancelable = true,
				HyperlinksEnabled = false,
				StandardButtons = TaskDialogStandardButtons.Cancel,
				OwnerWindowHandle = _hwndSourceHandle
			};

			// Remember - the "traditional" dialog returns an object, so we need to return the same
			// kind of object if the Cancel button is invoked.
			SpeechToTextOption selectedOption = SpeechToTextOption.UndefinedOption;

			#region First Option
			TaskDialogCommandLink option1 = new TaskDialogCommandLink()
			{
				Name = "selection1",
				Text = this.SpeechToTextViewModel.OptionEntire.Caption,
				Instruction = this.SpeechToTextViewModel.OptionEntire.Instruction,
				Enabled = this.SpeechToTextViewModel.OptionEntire.Enabled
			};
			// The handler sets the captured selectedOption to EntireTimeline before closing. Close
			// makes Show return Close rather than Cancel, so this choice survives.
			option1.Click +=  new EventHandler( delegate( object param0, EventArgs param1 )
			{
				selectedOption = SpeechToTextOption.EntireTimeline;
				dialog.Close( TaskDialogResult.Close );
			} );
			dialog.Controls.Add( option1 );
			#endregion

			#region Second Option
			TaskDialogCommandLink option2 = new TaskDialogCommandLink()
			{
				Name = "selection2",
				Text = this.SpeechToTextViewModel.OptionSelected.Caption,
				Instruction = this.SpeechToTextViewModel.OptionSelected.Instruction,
				Enabled = this.SpeechToTextViewModel.OptionSelected.Enabled
			};
			// Same pattern for SelectedMedia. Whichever link closes the dialog last decides the
			// returned value.
			option2.Click += new EventHandler( delegate( object param0, EventArgs param1 )
			{
				selectedOption = SpeechToTextOption.SelectedMedia;
				dialog.Close( TaskDialogResult.Close );
			} );
			dialog.Controls.Add( option2 );
			#endregion

			// Remember - cancel means actually cancel.
			if( dialog.Show() == TaskDialogResult.Cancel )
			{
				// Reached through the Cancel button. Because Cancelable is true, closing the
				// dialog without picking a link also ends here.
				return SpeechToTextOption.UndefinedOption;
			}

			return selectedOption;
		}

		private SpeechToTextOption PromptForApplyOptionFallback()
		{
			SpeechToTextDialogFallback dialog = new SpeechToTextDialogFallback();
			WindowInteropHelper helper = new WindowInteropHelper( dialog.InternalDialog );
			// The owner is set before ShowDialog so it applies to this showing.
			helper.Owner = _hwndSourceHandle;

			// Both null and false are treated as a cancel.
			bool? dialogResult = dialog.ShowDialog();
			if( dialogResult == null || !( bool )dialogResult )
			{
				// User cancelled the operation, so we'll just pretend nothing happened at all
				// and return out of this, sending no option back.
				return SpeechToTextOption.UndefinedOption;
			}

			return dialog.SelectedOption;
		}
		#endregion

		#region Private Properties
		/// <summary>
		/// Created lazily once per dialog and shared by both command links.
		/// </summary>
		private SpeechToTextViewModel SpeechToTextViewModel
		{
			get
			{
				if( _speechToTextViewModel == null )
				{
					_speechToTextViewModel = new SpeechToTextViewModel();
				}

				return _speechToTextViewModel;
			}
		}
		#endregion
	}
}
