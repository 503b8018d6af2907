/*
 * Code-behind for a timeline group control built on TimelineMediaViewBase: the constructor loads
 * its markup, then lets its context menu resolve the control's element names.
 */
#region Using

using System.Runtime.CompilerServices;
using ObsaDex.SelnozoStudio.EditorUI.CustomControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

#endregion

namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
	/// <summary>
	/// Interaction logic for TimelineGroup.xaml
	/// </summary>
	public partial class TimelineGroup : TimelineMediaViewBase
    {
		public TimelineGroup()
		{
			InitializeComponent();
			// A context menu sits outside the control's visual tree, so without the shared name
			// scope, name lookups inside it would fail; this needs PART_ContextMenu, which
			// InitializeComponent creates.
			NameScope.SetNameScope(PART_ContextMenu, NameScope.GetNameScope(this));
		}
	}
}
