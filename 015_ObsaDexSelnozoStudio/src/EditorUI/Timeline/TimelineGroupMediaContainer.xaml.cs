namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
	using System.Windows.Controls;
	using ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors;

	/// <summary>
	/// The media inside an expanded group, laid out on the group's own tracks.
	/// </summary>
	public partial class TimelineGroupMediaContainer : ItemsControl
	{
		public TimelineGroupMediaContainer()
		{
			InitializeComponent();
			// Media dragged in here moves within this container's mixer.
			TimelineMediaMover.SetIsTimelineHost(this, true);
		}
	}
}
