namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System.ComponentModel;

    /// <summary>
    /// Base of the editor's view models: raises PropertyChanged for the named property.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
