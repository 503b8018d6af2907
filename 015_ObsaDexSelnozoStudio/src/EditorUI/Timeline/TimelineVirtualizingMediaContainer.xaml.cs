namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
	using System.Windows.Controls;
	using ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors;
	using ObsaDex.SelnozoStudio.ExtensionMethods;

	/// <summary>
	/// The media of the timeline's root mixer on a VirtualizingMediaPanel, which creates views only
	/// for media near the part of the timeline that is scrolled into view.
	/// </summary>
	public partial class TimelineVirtualizingMediaContainer : ItemsControl
	{
		public TimelineVirtualizingMediaContainer()
		{
			InitializeComponent();
			// Media dragged in here moves within this container's mixer.
			TimelineMediaMover.SetIsTimelineHost(this, true);
			Loaded += (sender, e) =>
			{
				var scrollViewer = this.FindVisualAncestor<ScrollViewer>();
				if (scrollViewer != null)
				{
					scrollViewer.ScrollChanged += ScrollViewerScrollChanged;
				}
			};
		}

		/// <summary>
		/// Tells the panel which frames are scrolled into view.
		/// </summary>
		private void ScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			var panel = this.FindChildInVisualTree<VirtualizingMediaPanel>();
			if (panel == null || panel.PixelsPerFrame <= 0)
			{
				return;
			}
			panel.ParentStartTime = (long)(e.HorizontalOffset / panel.PixelsPerFrame);
			panel.ParentEndTime = (long)((e.HorizontalOffset + e.ViewportWidth) / panel.PixelsPerFrame);
		}
	}
}
