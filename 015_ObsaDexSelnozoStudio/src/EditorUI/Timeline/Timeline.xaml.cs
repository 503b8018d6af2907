namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
	using System.Windows.Controls;
	using ObsaDex.SelnozoStudio.Editor.ViewModel;

	/// <summary>
	/// The timeline view: the media of the root mixer, the playhead and the zoom, over a
	/// TimelineViewModel that it takes as its DataContext.
	/// </summary>
	public partial class Timeline : UserControl
	{
		public Timeline()
		{
			InitializeComponent();
		}

		public Timeline(TimelineViewModel viewModel)
			: this()
		{
			DataContext = viewModel;
			// The snaplines measure the mouse against the timeline, as the drag behaviours do.
			viewModel.SnaplineManager.TimelineVisual = this;
		}
	}
}
