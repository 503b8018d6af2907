using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorUI;
using WPFElementsRes;
using System.Windows.Interop;
using System.Windows;

namespace ObsaDex.SelnozoStudio.Editor.Dialog
{
	/// <summary>
	/// Both paths return UndefinedOption when the user cancels, so callers get the same result
	/// whichever dialog the platform allows.
	/// </summary>
	public class SmartFocusDialog
	{
		#region Private Members
		private IntPtr _hwndSourceHandle;
		private SmartFocusViewModel _smartFocusViewModel;
		#endregion

		#region Public Methods
		/// <summary>
		/// This handle becomes the owner of whichever dialog is shown, so the prompt is tied to
		/// that window.
		/// </summary>
		public SmartFocusDialog( IntPtr parentHwndSource )
		{
			_hwndSourceHandle = parentHwndSource;
		}

		public SmartFocusOption PromptForApplyOption()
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

		private SmartFocusOption PromptForApplyOptionNormal()
		{
			TaskDialog dialog = new TaskDialog
			{
				Caption = this.SmartFocusViewModel.Header,
				Text = this.SmartFocusViewModel.Instruction,
				InstructionText = this.SmartFocusViewModel.Caption,
				Cancelable = true,
				HyperlinksEnabled = false,
				StandardButtons = TaskDialogStandardButtons.Cancel,
				OwnerWindowHandle = _hwndSourceHandle
			};

			// Remember - the "traditional" dialog returns an object, so we need to return the same
			// kind of object if the Cancel button is invoked.
			SmartFocusOption selectedOption = SmartFocusOption.UndefinedOption;

			#region First Option
			var option1 = new TaskDialogCommandLink()
			{
				Name = "selection1",
				Text = this.SmartFocusViewModel.OptionMerge.Caption,
				Instruction = this.SmartFocusViewModel.OptionMerge.Instruction,
				Enabled = this.SmartFocusViewModel.OptionMerge.Enabled
			};
			// The handler writes the captured selectedOption before closing. Close makes Show
			// return Close rather than Cancel, so this value is what gets returned.
			option1.Click +=  new EventHandler(delegate(object param0, EventArgs param1)
			{
				selectedOption = SmartFocusOption.Merge;
				dialog.Close(TaskDialogResult.Close);
			});
			dialog.Controls.Add(option1);
			#endregion

			#region Second Option
			var option2 = new TaskDialogCommandLink()
			{
				Name = "selection2",
				Text = this.SmartFocusViewModel.OptionRemoveAll.Caption,
				Instruction = this.SmartFocusViewModel.OptionRemoveAll.Instruction,
				Enabled = this.SmartFocusViewModel.OptionRemoveAll.Enabled
			};
			option2.Click += new EventHandler(delegate(object param0, EventArgs param1)
			{
				selectedOption = SmartFocusOption.RemoveAll;
				dialog.Close(TaskDialogResult.Close);
			});
			dialog.Controls.Add(option2);
			#endregion

			// Remember - cancel means actually cancel.
			if( dialog.Show() == TaskDialogResult.Cancel )
			{
				// Reached through the Cancel button. Because Cancelable is true, closing the
				// dialog without a choice also ends here.
				return SmartFocusOption.UndefinedOption;
			}

			return selectedOption;
		}

		private SmartFocusOption PromptForApplyOptionFallback()
		{
			SmartFocusDialogFallback dialog = new SmartFocusDialogFallback();
			WindowInteropHelper helper = new WindowInteropHelper(dialog.InternalDialog);
			// The owner must be set before ShowDialog to take effect for this showing.
			helper.Owner = _hwndSourceHandle;

			// Both null and false count as a cancel.
			bool? dialogResult = dialog.ShowDialog();
			if (dialogResult == null || !(bool)dialogResult)
			{
				// User cancelled the operation, so we'll just pretend nothing happened at all
				// and return out of this, sending no option back.
				return SmartFocusOption.UndefinedOption;
			}

			return dialog.SelectedOption;
		}
		#endregion

		#region Private Properties
		/// <summary>
		/// Created once per dialog and shared by both command links. The fallback path builds its
		/// own SmartFocusViewModel instead.
		/// </summary>
		private SmartFocusViewModel SmartFocusViewModel
		{
			get
			{
				if( _smartFocusViewModel == null )
				{
					_smartFocusViewModel = new SmartFocusViewModel();
				}

				return _smartFocusViewModel;
			}
		}
		#endregion
	}
}
