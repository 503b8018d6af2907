using System.Windows.Input;

namespace ObsaDex.SelnozoStudio.Editor.Dialog
{
	/// <summary>
	/// One command link of a CommandDialog; its Data is what the dialog reports when it is chosen.
	/// </summary>
	public class CommandButtonViewModel
	{
		public string Caption { get; set; }

		public string Instruction { get; set; }

		public bool Enabled { get; set; }

		public object Data { get; set; }

		/// <summary>
		/// Set by the dialog model the button is added to.
		/// </summary>
		public ICommand Command { get; set; }
	}
}
