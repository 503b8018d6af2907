using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Identity.Product.Logging;
using Identity.Product.UI.Impl;
using Identity.Product.UI.Resources;
using IIdentityController = Identity.Product.UI.Interfaces.IAccountController;

namespace Identity.Product.UI.ViewModel
{
    /// <summary>
    /// ViewModel for the ProfileControl view.
    /// </summary>
    public sealed class ProfileViewModel : WPFCommonViewModel.ViewModel.ViewModelBase
    {
        /// <summary>
        /// Reference to the user's account as established by the implementation of this interface.
        /// </summary>
        private readonly IIdentityController _controller;

        /// <summary>
        /// Gets or sets a value indicating whether this is a first-run experience
        /// rather than loading from persisted settings.
        /// </summary>
        private bool _firstRun;

        /// <summary>
        /// If true the view is visible and communicating with identity provider.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// User's display name.
        /// </summary>
        private string _displayName;

        /// <summary>
        /// User's email address.
        /// </summary>
        private string _emailAddress;

        /// <summary>
        /// User's profile image.
        /// </summary>
        private ImageSource _profileImage;

        /// <summary>
        /// Whether the user is signed in.
        /// </summary>
        private bool _signedIn;

        /// <summary>
        /// Whether the user is registered.
        /// </summary>
        private bool _registered;

        /// <summary>
        /// Whether to show buy now button.
        /// </summary>
        private bool _showBuyNowButton;

        /// <summary>
        /// Foreground brush for account control.
        /// </summary>
        private Brush _accountForeground = new SolidColorBrush(Colors.Black);

        /// <summary>
        /// Background brush for account control.
        /// </summary>
        private Brush _accountBackground = new SolidColorBrush(Colors.White);

        /// <summary>
        /// Foreground brush for sign-in control.
        /// </summary>
        private Brush _signInControlForeground = new SolidColorBrush(Colors.Black);

        /// <summary>
        /// Background brush for sign-in control.
        /// </summary>
        private Brush _signInControlBackground = new SolidColorBrush(Colors.Transparent);

        /// <summary>
        /// Command to sign-in to account.
        /// </summary>
        private ICommand _signInCommand;

        /// <summary>
        /// Command to sign out of account.
        /// </summary>
        private ICommand _signOutCommand;

        /// <summary>
        /// Command to view purchase history.
        /// </summary>
        private ICommand _myPurchasesCommand;

        /// <summary>
        /// Command to view user's account settings.
        /// </summary>
        private ICommand _myAccountCommand;

        /// <summary>
        /// Command to send feedback.
        /// </summary>
        private ICommand _feedbackCommand;

        /// <summary>
        /// Command to buy the product now.
        /// </summary>
        private ICommand _buyNowCommand;

        /// <summary>
        /// Initializes a new instance of the user profile view model.
        /// </summary>
        public ProfileViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the user profile view model.
        /// </summary>
        /// <param name="controller">app controller that hides all I/O complexities</param>
        public ProfileViewModel(IIdentityController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Updates the view's data.
        /// </summary>
        /// <param name="signedin">whether user is signed in</param>
        /// <param name="displayName">user's usable identifier</param>
        /// <param name="email">user's email address</param>
        /// <param name="pictureUrl">user's profile image</param>
        public void Update(bool signedin, string displayName, string email, string pictureUrl)
        {
            SignedIn = signedin;
            // When signed out, the sign-in label is shown in place of a name, which SignedIn's doc
            // relies on to tell a real name from the label.
            DisplayName = signedin ? displayName : Resources.Resources.SignInLabel;
            // The e-mail is stored even when signed out, so the caller decides whether to pass an
            // empty value.
            EmailAddress = email;
            // When signed out an empty URI is passed so the bundled default user image from the
            // resource assembly is used instead of any stale picture.
            ProfileImage = Helpers.GetImageFromUri(signedin ? pictureUrl : string.Empty,
                                                   @"pack://application:,,,/Identity-UI-Res-Win;component/Images/user.png");
            // Loading is cleared last, after all profile fields are set, so a view keyed on
            // Loading sees complete data when it switches.
            Loading = false;
        }

        /// <summary>
        /// Gets or sets the foreground brush for account control.
        /// </summary>
        public Brush AccountForeground
        {
            get
            {
                return _accountForeground;
            }

            set
            {
                // Brush.Equals is reference equality here, so assigning a new brush of the same
                // colour still raises a notification.
                if (_accountForeground.Equals(value))
                {
                    return;
                }

                _accountForeground = value;
                OnPropertyChanged("AccountForeground");
            }
        }

        /// <summary>
        /// Gets or sets the background brush for account control.
        /// </summary>
        public Brush AccountBackground
        {
            get
            {
                return _accountBackground;
            }

            set
            {
                if (_accountBackground.Equals(value))
                {
                    return;
                }

                _accountBackground = value;
                OnPropertyChanged("AccountBackground");
            }
        }

        /// <summary>
        /// Gets or sets the foreground brush for sign-in control.
        /// </summary>
        public Brush SignInControlForeground
        {
            get
            {
                return _signInControlForeground;
            }

            set
            {
                if (_signInControlForeground.Equals(value))
                {
                    return;
                }

                _signInControlForeground = value;
                OnPropertyChanged("SignInControlForeground");
            }
        }

        /// <summary>
        /// Gets or sets the background brush for sign-in control.
        /// </summary>
        public Brush SignInControlBackground
        {
            get
            {
                return _signInControlBackground;
            }

            set
            {
                if (_signInControlBackground.Equals(value))
                {
                    return;
                }

                _signInControlBackground = value;
                OnPropertyChanged("SignInControlBackground");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is a first-run experience
        /// rather than loading from persisted settings.
        /// </summary>
        public bool FirstRun
        {
            get
            {
                return _firstRun;
            }

            set
            {
                if (value == _firstRun)
                {
                    return;
                }
                
                _firstRun = value;
                OnPropertyChanged("FirstRun");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether sign-in is required to use the product.
        /// </summary>
        public bool SignInMandatory { get; set; }

        /// <summary>
        /// Gets or sets whether the view is in "Loading" mode.
        /// </summary>
        public bool Loading
        {
            get
            {
                return _loading;
            }

            set
            {
                if (value == _loading)
                {
                    return;
                }
                
                _loading = value;
                OnPropertyChanged("Loading");
            }
        }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            
            set
            {
                if (value == _displayName)
                {
                    return;
                }
                
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        /// <summary>
        /// Gets or sets the email address of the user.
        /// </summary>
        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }

            set
            {
                if (value == _emailAddress)
                {
                    return;
                }
                
                _emailAddress = value;
                OnPropertyChanged("EmailAddress");
            }
        }

        /// <summary>
        /// Gets or sets the profile image of the user.
        /// </summary>
        public ImageSource ProfileImage
        {
            get
            {
                return _profileImage;
            }

            set
            {
                _profileImage = value;
                OnPropertyChanged("ProfileImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="DisplayName"/> is the user's real name.
        /// </summary>
        public bool SignedIn
        { 
            get
            {
                return _signedIn;
            }

            set
            {
                if (_signedIn == value)
                {
                    return;
                }
                
                _signedIn = value;
                OnPropertyChanged("SignedIn");
            }
        }

        /// <summary>
        /// Gets or sets whether the user is registered.
        /// </summary>
        public bool Registered
        {
            get
            {
                return _registered;
            }

            set
            {
                if (_registered == value)
                {
                    return;
                }

                _registered = value;
                // ShowBuyNow depends on Registered, so its change must be announced too or the
                // button visibility stays stale after registration.
                OnPropertyChanged("Registered");
                OnPropertyChanged("ShowBuyNow");
            }
        }

        /// <summary>
        /// Gets or sets whether the BuyNow button is visible.
        /// </summary>
        public bool ShowBuyNow
        {
            // A registered user never sees the button, whatever was set; the set value is kept and
            // reappears if Registered turns false.
            get { return !Registered && _showBuyNowButton; }

            set
            {
                if (_showBuyNowButton == value)
                {
                    return;
                }

                _showBuyNowButton = value;
                // This fires even when Registered hides the button, so the visible value may not
                // actually change.
                OnPropertyChanged("ShowBuyNow");
            }
        }

        /// <summary>
        /// Gets the SignInCommand. The user profile will be asynchronously retrieved from the identity provider.
        /// </summary>
        public ICommand SignInCommand
        {
            get
            {
                return _signInCommand ?? (_signInCommand = new DelegateCommand(unused =>
                {
                    // Guards against a missing controller and against starting a second sign-in
                    // while one is running or the user is already signed in. The request is
                    // asynchronous, so Loading and the profile are updated later through Update.
                    if (null != _controller && false == SignedIn && false == Loading)
                    {
                        _controller.SignInToAccountAsync();
                    }
                }));
            }
        }

        /// <summary>
        /// Gets the SignOutCommand.
        /// </summary>
        public ICommand SignOutCommand
        {
            get
            {
                return _signOutCommand ?? (_signOutCommand = new DelegateCommand(unused =>
                {
                    // Signing out is only passed on while signed in; otherwise the command does
                    // nothing.
                    if (null != _controller && true == SignedIn)
                    {
                        _controller.SignOutOfAccount();
                    }
                }));
            }
        }

        /// <summary>
        /// Gets the MyPurchasesCommand.
        /// </summary>
        public ICommand MyPurchasesCommand
        {
            get
            {
                return _myPurchasesCommand ?? (_myPurchasesCommand = new DelegateCommand(unused =>
                {
                    if (null != _controller)
                    {
                        _controller.ShowPurchaseHistory();
                    }
                }));
            }
        }

        /// <summary>
        /// Gets the MyAccountCommand.
        /// </summary>
        public ICommand MyAccountCommand
        {
            get
            {
                return _myAccountCommand ?? (_myAccountCommand = new DelegateCommand(unused =>
                {
                    if (null != _controller)
                    {
                        _controller.ShowAccountInformation();
                    }
                }));
            }
        }

        /// <summary>
        /// Gets the FeedbackCommand.
        /// </summary>
        public ICommand FeedbackCommand
        {
            get
            {
                return _feedbackCommand ?? (_feedbackCommand = new DelegateCommand(unused =>
                {
                    if (null != _controller)
                    {
                        _controller.GetFeedback();
                    }
                }));
            }
        }

        /// <summary>
        /// Gets the BuyNowCommand.
        /// </summary>
        public ICommand BuyNowCommand
        {
            get
            {
                // Unlike the other commands here, this one has no null check, so it throws if the
                // view model was built without a controller.
                return _buyNowCommand ?? (_buyNowCommand = new DelegateCommand(unused => _controller.PurchaseProduct()));
            }
        }
    }
}
