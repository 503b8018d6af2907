using System.Globalization;
using System.Windows.Input;
using Identity.Product.UI.Impl;
using Identity.Product.UI.Resources;
using IIdentityController = Identity.Product.UI.Interfaces.IAccountController;

namespace Identity.Product.UI.ViewModel
{
    /// <summary>
    /// ViewModel for the PurchaseControl view.
    /// </summary>
    public sealed class PurchaseViewModel : WPFCommonViewModel.ViewModel.ViewModelBase
    {
        /// <summary>
        /// Reference to the user's account as established by the implementation of this interface.
        /// </summary>
        private readonly IIdentityController _controller;

        /// <summary>
        /// Length of free trial (in days).
        /// </summary>
        private int _trialLength;

        /// <summary>
        /// Remaining length of trial (in days).
        /// </summary>
        private int _daysRemaining;

        /// <summary>
        /// This variable keeps track of whether the notification is for
        /// the normal trial length or if it is for the extended trial.
        /// </summary>
        private bool _isExtendedTrial;

        /// <summary>
        /// For tracking how many trial extensions have occurred.
        /// </summary>
        private int _trialExtensionDays;

        /// <summary>
        /// For when subsequent notifications need to be displayed.
        /// </summary>
        private int _trialExtensionNoticeCount;

        /// <summary>
        /// The command to execute to activate the extended trial.
        /// </summary>
        private ICommand _extendTrialCommand;

        /// <summary>
        /// Overwrite the normal, automatically established Try Trial button text.
        /// </summary>
        private string _tryTrialText;

        /// <summary>
        /// Overwrite the normal, automatically established Trial extension text.
        /// </summary>
        private string _extendTrialText;

        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseViewModel"/> class.
        /// </summary>
        public PurchaseViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseViewModel"/> class.
        /// </summary>
        /// <param name="controller">app controller that hides all I/O complexities</param>
        public PurchaseViewModel(IIdentityController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets trial length in days.
        /// </summary>
        public int TrialLength
        {
            get
            {
                return _trialLength;
            }

            set
            {
                if (_trialLength == value)
                {
                    return;
                }

                _trialLength = value;
                OnPropertyChanged("TrialLength");
            }
        }

        /// <summary>
        /// Gets or sets the remaining number of days available in trial.
        /// </summary>
        public int DaysRemaining
        {
            get
            {
                return _daysRemaining;
            }

            set
            {
                if (_daysRemaining == value)
                {
                    return;
                }
                
                _daysRemaining = value;
                OnPropertyChanged("DaysRemaining");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the notification is for the extended trial.
        /// </summary>
        public bool IsExtendedTrial
        {
            get
            {
                return _isExtendedTrial;
            }

            set
            {
                if (_isExtendedTrial == value)
                {
                    return;
                }

                _isExtendedTrial = value;
                OnPropertyChanged("IsExtendedTrial");
            }
        }

        /// <summary>
        /// Gets or sets the number of days the trial has been extended.
        /// </summary>
        public int TrialExtensionDays
        {
            get
            {
                return _trialExtensionDays;
            }

            set
            {
                if (_trialExtensionDays == value)
                {
                    return;
                }
                
                _trialExtensionDays = value;
                OnPropertyChanged("TrialExtensionDays");
            }
        }

        /// <summary>
        /// Gets or sets the number of times the extension notice has been displayed.
        /// </summary>
        public int TrialExtensionNoticeCount
        {
            get
            {
                return _trialExtensionNoticeCount;
            }

            set
            {
                if (_trialExtensionNoticeCount == value)
                {
                    return;
                }

                _trialExtensionNoticeCount = value;
                OnPropertyChanged("TrialExtensionNoticeCount");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the actual <see cref="TrialLength"/> has been exceeded.
        /// </summary>
        public bool TrialExpired { get; set; }

        /// <summary>
        /// Gets or sets the text of the try for a free trial button.
        /// </summary>
        public string TryTrialText
        {
            get
            {
                if (!string.IsNullOrEmpty(_tryTrialText))
                {
                    return _tryTrialText;
                }

                // The trial length is argument {0}; for example TrialLength 30 fills 30 into the
                // localized text. An override that is non-empty replaces it.
                return string.Format(CultureInfo.CurrentCulture, Resources.Resources.TryFreeTimeLimitedTrial,
                                     TrialLength);
            }

            set
            {
                _tryTrialText = value;
            }
        }

        /// <summary>
        /// Gets or sets the text of the extend trial button and any other text related to trial extension.
        /// </summary>
        public string ExtendTrialText
        {
            get
            {
                if (!string.IsNullOrEmpty(_extendTrialText))
                {
                    return _extendTrialText;
                }

                // Arguments are {0} the extension days and {1} the product name. Changes to
                // TrialExtensionDays or ProductName do not notify this property.
                return string.Format(CultureInfo.CurrentCulture, Resources.Resources.ExtendTrialButtonText,
                                     TrialExtensionDays, ProductName);
            }
            
            set
            {
                _extendTrialText = value;
            }
        }

        /// <summary>
        /// Gets the ExtendTrialCommand.
        /// </summary>
        public ICommand ExtendTrialCommand
        {
            get
            {
                // Built without a controller, executing this throws; the command is cached after
                // first access.
                return _extendTrialCommand ?? (_extendTrialCommand =
                    new DelegateCommand(unused => _controller.ExtendTrial()));
            }
        }
    }
}
