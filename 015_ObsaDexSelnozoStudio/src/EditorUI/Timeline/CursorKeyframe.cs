/*
 * Code-behind for a WPF user control; its constructor only loads the control's XAML-defined
 * content.
 */
#region Using

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;
using ObsaDex.SelnozoStudio.EditorUI.CustomControls;

#endregion

namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
	/// <summary>
	/// Interaction logic for CursorKeyframe.xaml
	/// </summary>
	public partial class CursorKeyframe : UserControl
	{
		public CursorKeyframe()
		{
			// Builds the elements declared in the markup, so named parts exist from here on.
			InitializeComponent();
		}

	}
}
