/*
 * Holds one choice's caption, instruction, enabled flag and the Data value its fallback button
 * carries.
 */
namespace ObsaDex.SelnozoStudio.Editor.Dialog
{
	public class SmartFocusOptionViewModel
	{
		#region Public Methods
		public string Caption { get; set; }

		public string Instruction { get; set; }

		public bool Enabled { get; set; }

		public object Data { get; set; }
		#endregion
	}
}
