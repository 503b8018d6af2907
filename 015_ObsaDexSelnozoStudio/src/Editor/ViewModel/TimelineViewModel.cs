namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class TimelineViewModel : ViewModelBase
    {
    }
}
