namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
	using ObsaDex.SelnozoStudio.EditorUI.CustomControls;

	/// <summary>
	/// The view of a clip joined from several parts: its name and the marks where parts meet.
	/// </summary>
	public partial class TimelineStitchedMedia : TimelineMediaViewBase
	{
		public TimelineStitchedMedia()
		{
			InitializeComponent();
		}
	}
}
