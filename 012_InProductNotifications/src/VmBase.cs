using System.ComponentModel;

namespace InProductNotifications
{
    /// <summary>
    /// Raises PropertyChanged for the view models of the popup and its messages.
    /// </summary>
    public abstract class VmBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string strName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strName));
            }
        }
    }
}
