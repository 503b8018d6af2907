namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using ObsaDex.SelnozoStudio.EditorInterfaces;

    public class NuevoViewModel : ViewModelBase
    {
        public NuevoViewModel(INuevo nuevo)
        {
        }
    }
}
