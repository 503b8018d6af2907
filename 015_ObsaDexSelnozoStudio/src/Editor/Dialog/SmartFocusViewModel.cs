/*
 * Loads the smart-focus header, caption and instruction from WPFResources strings and builds the
 * Merge and RemoveAll choices. Each choice is enabled and carries its SmartFocusOption as Data.
 * The task-dialog path and the fallback dialog both read a new instance, so a change here shows in
 * both.
 */
using System.ComponentModel;
using System.Text;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using WPFElementsRes;

namespace ObsaDex.SelnozoStudio.Editor.Dialog
{
	public class SmartFocusViewModel
	{
		#region Constructor
		public SmartFocusViewModel()
		{
			Header = WPFResources.Manager.GetString("IDS_Smart_Focus_Title");
			Caption = WPFResources.Manager.GetString("IDS_SmartFocus_Caption");
			Instruction = WPFResources.Manager.GetString("IDS_SmartFocus_Instruction");

			OptionMerge = new SmartFocusOptionViewModel()
			{
				Caption = WPFResources.Manager.GetString("IDS_SmartFocus_Merge"),
				Instruction = WPFResources.Manager.GetString("IDS_SmartFocus_KeepExisting"),
				Enabled = true,
				Data = SmartFocusOption.Merge
			};

			OptionRemoveAll = new SmartFocusOptionViewModel()
			{
				Caption = WPFResources.Manager.GetString("IDS_SmartFocus_Remove_All"),
				Instruction = WPFResources.Manager.GetString("IDS_SmartFocus_Remove_Existing"),
				Enabled = true,
				Data = SmartFocusOption.RemoveAll
			};
		}
		#endregion

		#region Public Properties
		public string Header { get; set; }

		/// <summary>
		/// The task dialog shows Caption as its InstructionText and Instruction as its body Text,
		/// while Header becomes the window caption.
		/// </summary>
		public string Caption { get; set; }

		public string Instruction { get; set; }

		public SmartFocusOptionViewModel OptionMerge { get; set; }

		public SmartFocusOptionViewModel OptionRemoveAll { get; set; }
		#endregion
	}
}
