namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
	using System.Windows.Controls;
	using ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors;

	/// <summary>
	/// The media of the timeline's root mixer, all laid out at once on a BasicMediaPanel.
	/// </summary>
	public partial class TimelineMediaContainer : ItemsControl
	{
		public TimelineMediaContainer()
		{
			InitializeComponent();
			// Media dragged in here moves within this container's mixer.
			TimelineMediaMover.SetIsTimelineHost(this, true);
		}
	}
}
