/*
 * Builds the texts of the speech-to-text dialog from localized resources, along with its two
 * choices: the entire timeline or the selected media. Each choice reuses the SmartFocus option
 * view model and carries its enum value as Data. The constructor fills every property, so a view
 * can bind as soon as the object exists.
 */
using ObsaDex.SelnozoStudio.EditorDataTypes;
using WPFElementsRes;

namespace ObsaDex.SelnozoStudio.Editor.Dialog
{
	// based off the SmartFocusViewModel
	public class SpeechToTextViewModel
	{
		#region Constructor
		/// <summary>
		/// Each option's Data carries the SpeechToTextOption that the fallback dialog casts back.
		/// </summary>
		public SpeechToTextViewModel()
		{
			Header = WPFResources.Manager.GetString("IDS_SpeechToText_Title");
			Caption = WPFResources.Manager.GetString("IDS_SpeechToText_Caption");
			Instruction = WPFResources.Manager.GetString("IDS_SpeechToText_Instruction");

			// Both options start enabled, and nothing in this class disables either one. A caller
			// that needs to grey one out must set Enabled itself.
			OptionEntire = new SmartFocusOptionViewModel()
			{
				Caption = WPFResources.Manager.GetString("IDS_SpeechToText_Entire_Timeline"),
				Instruction = WPFResources.Manager.GetString("IDS_SpeechToText_Entire_Timeline_Instruction"),
				Enabled = true,
				Data = SpeechToTextOption.EntireTimeline
			};

			OptionSelected = new SmartFocusOptionViewModel()
			{
				Caption = WPFResources.Manager.GetString("IDS_SpeechToText_Selected_Media"),
				Instruction = WPFResources.Manager.GetString("IDS_SpeechToText_Selected_Media_Instruction"),
				Enabled = true,
				Data = SpeechToTextOption.SelectedMedia
			};
		}
		#endregion

		#region Public Properties
		public string Header { get; set; }

		public string Caption { get; set; }

		public string Instruction { get; set; }

		public SmartFocusOptionViewModel OptionEntire { get; set; }

		public SmartFocusOptionViewModel OptionSelected { get; set; }
		#endregion
	}
}
