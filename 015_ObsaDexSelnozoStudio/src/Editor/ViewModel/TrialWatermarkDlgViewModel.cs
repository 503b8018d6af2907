/*
 * Holds the license key typed into the trial watermark dialog and enables producing without a
 * watermark once the key has 25 characters besides dashes. It also reports whether an online
 * connection can be made, through a WebRequestConnectionStrategy created in the constructor.
 */
using ObsaDex.SelnozoStudio.EditorUI.Interfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class TrialWatermarkDlgViewModel : ViewModelBase
    {
        private bool IsWellFormedKey(string strKey)
        {
            if( string.IsNullOrEmpty( strKey ) )
            {
                return false;
            }
			
            // Dashes are ignored, so a key of five blocks of five characters joined by four dashes
            // (29 characters) passes with 25.
            strKey = strKey.Replace( "-", string.Empty );
            return strKey.Length == 25;
        }

        public bool ProduceWithoutWatermarkEnabled
        {
            get 
			{
				return IsWellFormedKey(LicenseKey);
			}
        }

        #region Connection Availablity

        private IConnectionStrategy _connectionStrategy;

        public TrialWatermarkDlgViewModel()
        {
            _connectionStrategy = new WebRequestConnectionStrategy();
        }

        /// <returns><c>True</c> if the "Connect Online" option should be available to the user.</returns>
        public bool IsConnectionAvailable()
        {
            return _connectionStrategy.IsConnectionAvailable();
        }
        #endregion
        
        #region License Key
        
        private string _LicenseKey = null;

        public string LicenseKey 
        {
            get { return _LicenseKey; }
            set
            {
                if (_LicenseKey == value)
                    return;

                _LicenseKey = value.Trim();
                OnPropertyChanged("LicenseKey");
                // ProduceWithoutWatermarkEnabled is computed from LicenseKey, so bindings must be
                // told that it changed too.
                OnPropertyChanged("ProduceWithoutWatermarkEnabled");
            }
        }

        #endregion
    }
}
