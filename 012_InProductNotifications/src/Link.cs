/*
 * Stores a link's text, URL and a start and stop index, and raises PropertyChanged with the
 * property's name after each setter stores its value so bound views can refresh. Setters don't
 * compare old and new values, so assigning an unchanged value still raises the event.
 */
using System.ComponentModel;

namespace InProductNotifications
{
    public class Link : INotifyPropertyChanged
    {
        private string _text;
        private string _url;
        private int _startIndex;
        private int _stopIndex;



        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                // The name passed must match the property name exactly, or listeners filtering by
                // name will miss the change.
                OnPropertyChanged("Text");
            }
        }

        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
                OnPropertyChanged("Url");
            }
        }

        public int StartIndex
        {
            get
            {
                return _startIndex;
            }
            set { _startIndex = value; OnPropertyChanged("StartIndex"); }
        }

        public int StopIndex
        {
            get
            {
                return _stopIndex;
            }
            set
            {
                _stopIndex = value;
                OnPropertyChanged("StopIndex");
            }
        }

        /// <summary>
        /// Public, so outside code can raise the event too; with no subscribers it does nothing.
        /// </summary>
        public void OnPropertyChanged(string strName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strName));
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
