using System;
using System.Globalization;
using System.Threading.Tasks;
using Identity.Product.Logging;
using Identity.Product.UI.Controls.Views;
using Identity.Product.UI.Impl;
using Identity.Product.UI.Interfaces;
using Identity.Product.UI.Windows;
using WPFCommonViewModel.ViewModel;
using UiResources = Identity.Product.UI.Resources.Resources;

namespace Identity.Product.UI.ViewModel
{
	/// <summary>
	/// Drives the sign-in window: which view state is shown, the key entered, and the commands that
	/// call the controller.
	/// </summary>
	public sealed class SignInViewModel : ViewModelBase
	{
		#region FIELDS
		
		private readonly IAccountController _controller;
		private ProductViewModel _product;
		private ProfileViewModel _profile;
		private PurchaseViewModel _purchase;

		private ContentViewModel _welcomeContentVm;
		private ContentViewModel _enterKeyContentVm;
		private ContentViewModel _registrationContentVm;
		private ContentViewModel _continueTrialContentVm;
		private ContentViewModel _expiredTrialContentVm;
		private ContentViewModel _trialEndedContentVm;
		private ContentViewModel _disconnectedContentVm;

		private string _productKeyEntry;
		private string _productUninstall;
		private bool _plainSignIn;
		private bool _signedIn;
		private bool _canRegister;
		private string _key;
		private string _priorViewState;
		private string _currentViewState;
		private int _windowWidth = Impl.Constants.DefaultSignInWindowWidth;
		private int _windowHeight = Impl.Constants.DefaultSignInWindowHeight;

		#region COMMAND ASSOCIATIONS

		private System.Windows.Input.ICommand _signInCommand;
		private System.Windows.Input.ICommand _refreshCommand;
		private System.Windows.Input.ICommand _unlockCommand;
		private System.Windows.Input.ICommand _registerCommand;
		private System.Windows.Input.ICommand _subscribeCommand;
		private System.Windows.Input.ICommand _surveyCommand;

		#endregion
		#endregion FIELDS
		#region CONSTRUCTORS

		/// <summary>
		/// Initializes a new instance of the <see cref="SignInViewModel"/> class.
		/// </summary>
		public SignInViewModel()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SignInViewModel"/> class.
		/// </summary>
		/// <param name="controller">The controller.</param>
		public SignInViewModel(IAccountController controller)
		{
			_controller = controller;
		}

		#endregion

		#region PROPERTIES

		#region COMPONENT VIEWMODELS

		/// <summary>
		/// Gets the product VM.
		/// </summary>
		/// <value>The product VM.</value>
		public ProductViewModel ProductVm
		{
			// Built lazily and cached; a null controller is passed through unchanged.
			get { return _product ?? (_product = new ProductViewModel(_controller)); }
		}

		/// <summary>
		/// Gets the profile VM.
		/// </summary>
		/// <value>The profile VM.</value>
		public ProfileViewModel ProfileVm
		{
			get { return _profile ?? (_profile = new ProfileViewModel(_controller)); }
		}

		/// <summary>
		/// Gets the purchase VM.
		/// </summary>
		/// <value>The purchase VM.</value>
		public PurchaseViewModel PurchaseVm
		{
			get { return _purchase ?? (_purchase = new PurchaseViewModel(_controller)); }
		}

		#endregion

		/// <summary>
		/// Gets or sets the sign in URI.
		/// </summary>
		/// <value>The sign in URI.</value>
		public Uri SignInContentUri { get; set; }

		/// <summary>
		/// Gets the welcome content VM.
		/// </summary>
		/// <value>The welcome content VM.</value>
		public ContentViewModel WelcomeContentVm
		{
			// Content is fetched once; when the controller is null the field stays null and the
			// controller is asked again on every read.
			get { return _welcomeContentVm ?? (_welcomeContentVm = (_controller == null) ? null : _controller.GetContent(ContentType.Welcome)); }
		}

		/// <summary>
		/// Gets the enter key content VM.
		/// </summary>
		/// <value>The enter key content VM.</value>
		public ContentViewModel EnterKeyContentVm
		{
			get { return _enterKeyContentVm ?? (_enterKeyContentVm = (_controller == null) ? null : _controller.GetContent(ContentType.EnterKey)); }
		}

		/// <summary>
		/// Gets the registration content VM.
		/// </summary>
		/// <value>The registration content VM.</value>
		public ContentViewModel RegistrationContentVm
		{
			get { return _registrationContentVm ?? (_registrationContentVm = (_controller == null) ? null : _controller.GetContent(ContentType.Registration)); }
		}

		/// <summary>
		/// Gets the continue trial content VM.
		/// </summary>
		/// <value>The continue trial content VM.</value>
		public ContentViewModel ContinueTrialContentVm
		{
			get { return _continueTrialContentVm ?? (_continueTrialContentVm = (_controller == null) ? null : _controller.GetContent(ContentType.ContinueTrial)); }
		}

		/// <summary>
		/// Gets the expired content VM.
		/// </summary>
		/// <value>The expired content VM.</value>
		public ContentViewModel ExpiredContentVm
		{
			get { return _expiredTrialContentVm ?? (_expiredTrialContentVm = (_controller == null) ? null : _controller.GetContent(ContentType.Expired)); }
		}

		/// <summary>
		/// Gets the trial ended content VM.
		/// </summary>
		/// <value>The trial ended content VM.</value>
		public ContentViewModel TrialEndedContentVm
		{
			get { return _trialEndedContentVm ?? (_trialEndedContentVm = (_controller == null) ? null : _controller.GetContent(ContentType.TrialEnded)); }
		}

		/// <summary>
		/// Gets the disconnected content VM.
		/// </summary>
		/// <value>The disconnected content VM.</value>
		public ContentViewModel DisconnectedContentVm
		{
			get { return _disconnectedContentVm ?? (_disconnectedContentVm = (_controller == null) ? null : _controller.GetContent(ContentType.Disconnected)); }
		}

		/// <summary>
		/// Gets the product key entry.
		/// </summary>
		/// <value>The product key entry.</value>
		public string ProductKeyEntry
		{
			get
			{
				// Formatted once when first read; the help link is placed into the resource format
				// string.
				if ((null == _productKeyEntry) && (null != _controller))
				{
					_productKeyEntry = string.Format(UiResources.KeyEntryAssistanceLink,
						_controller.GetHelpLink(AssistanceType.EnteringKey));
					// Raises a change for its own property while it is being read, so bindings
					// that read it early refresh after the value is built.
					OnPropertyChanged("ProductKeyEntry");
				}
				// Empty string rather than null when no controller is present.
				return _productKeyEntry ?? string.Empty;
			}
		}

		/// <summary>
		/// Gets the product uninstall.
		/// </summary>
		/// <value>The product uninstall.</value>
		public string ProductUninstall
		{
			get
			{
				if ((null == _productUninstall) && (null != _controller))
				{
					_productUninstall = string.Format(UiResources.UninstallAssistanceLink,
						_controller.GetHelpLink(AssistanceType.Uninstalling));
					OnPropertyChanged("ProductUninstall");
				}
				return _productUninstall ?? string.Empty;
			}
		}

		/// <summary>
		/// Gets the buy now link label.
		/// </summary>
		/// <value>The buy now link label.</value>
		public string BuyProductNowLinkLabel
		{
			// Not cached; the product name is read every time.
			get { return string.Format(UiResources.NoSoftwareKeyText, ProductVm.ProductName); }
		}

		/// <summary>
		/// Gets the unlock product link label.
		/// </summary>
		/// <value>The unlock product link label.</value>
		public string UnlockProductLinkLabel
		{
			get { return string.Format(UiResources.UnlockProductLink, ProductVm.ProductName); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [plain sign in].
		/// </summary>
		/// <value><c>true</c> if [plain sign in]; otherwise, <c>false</c>.</value>
		public bool PlainSignIn
		{
			get { return _plainSignIn; }
			set
			{
				// Skips the change notification when the value is the same.
				if (_plainSignIn == value) return;
				_plainSignIn = value;
				OnPropertyChanged("PlainSignIn");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [signed in].
		/// </summary>
		/// <value><c>true</c> if [signed in]; otherwise, <c>false</c>.</value>
		public bool SignedIn
		{
			get { return _signedIn; }
			set
			{
				if (_signedIn == value) return;
				_signedIn = value;
				OnPropertyChanged("SignedIn");
			}
		}

		public int WindowWidth 
		{
			get { return _windowWidth; }
			set 
			{
				if (_windowWidth == value) return;
				_windowWidth = value;
				OnPropertyChanged("WindowWidth");
			}
		}

		public int WindowHeight
		{
			get { return _windowHeight; }
			set
			{
				if (_windowHeight == value) return;
				_windowHeight = value;
				OnPropertyChanged("WindowHeight");
			}
		}

		public System.Windows.Media.Brush BannerForeground { get; set; }

		public System.Windows.Media.Brush BannerBackground { get; set; }

		/// <summary>
		/// Gets a value indicating whether the product is registered
		/// </summary>
		public bool IsRegistered
		{
			// Any non-empty key counts as registered, whether or not it unlocked anything.
			get { return (!string.IsNullOrEmpty(Key)); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the product can be registered
		/// </summary>
		public bool UserCanRegister
		{
			get { return _canRegister; }
			set
			{
				if (_canRegister == value) return;
				_canRegister = value;
				OnPropertyChanged("UserCanRegister");	
			}
		}

		/// <summary>
		/// Gets or sets the product key
		/// </summary>
		public string Key
		{
			get { return _key; }
			set
			{
				if (_key != value)
				{
					_key = value;
					OnPropertyChanged("Key");
					// IsRegistered derives from Key, so it must be raised here too.
					OnPropertyChanged("IsRegistered");
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether there is a user view
		/// that was active before the currently assigned view
		/// </summary>
		public bool IsPriorView
		{
			// True whenever a previous view name is recorded.
			get { return (!string.IsNullOrEmpty(PriorViewState)); }
		}

		/// <summary>
		/// Gets or sets the name of the user view that was
		/// active before the currently assigned view
		/// </summary>
		public string PriorViewState
		{
			get { return _priorViewState; }
			set
			{
				if (_priorViewState != value)
				{
					_priorViewState = value;
					OnPropertyChanged("PriorViewState");
					OnPropertyChanged("IsPriorView");
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of the user view
		/// that is currently active
		/// </summary>
		public string CurrentViewState
		{
			get { return _currentViewState; }
			set
			{
				if (_currentViewState == value) return;
				// The no-connection state is kept out of the history both ways: entering it or
				// leaving it never overwrites PriorViewState, so Back returns to the last real
				// view.
				if ((value != "NoConnectionViewState") &&
					(_currentViewState != "NoConnectionViewState"))
				{
					// Recorded before the change so PriorViewState holds the view being left.
					PriorViewState = _currentViewState;
				}
				_currentViewState = value;
				OnPropertyChanged("CurrentViewState");
				// Logs the change as "prior --> current", writing {null} for empty names.
				Log.Info(string.Format("--- CurrentViewState: {0} --> {1} ---",
					(string.IsNullOrEmpty(PriorViewState) ? "{null}" : PriorViewState),
					(string.IsNullOrEmpty(_currentViewState) ? "{null}" : _currentViewState)));
			}
		}
		#endregion PROPERTIES

		#region COMMAND ASSOCIATIONS

		public System.Windows.Input.ICommand SignInCommand
		{
			get
			{
				return _signInCommand ?? (_signInCommand = new DelegateCommand(delegate
				{
					// Without a connection the no-connection view is shown and the current view is
					// kept as the one to return to.
					if (Helpers.HaveInternetConnection(false))
					{
						CurrentViewState = "SignInViewState";
					}
					else
					{
						// Set explicitly, because the CurrentViewState setter does not record
						// history when entering the no-connection state.
						PriorViewState = CurrentViewState;
						CurrentViewState = "NoConnectionViewState";
					}
				}));
			}
		}

		public System.Windows.Input.ICommand RefreshCommand
		{
			get
			{
				return _refreshCommand ?? (_refreshCommand = new DelegateCommand(delegate(object usercontrol)
				{
					// Nothing to refresh without a controller or a signed-in user, so the window
					// just closes.
					if ((null == _controller) || (!SignedIn))
					{
						SignInWindowCommands.CloseCommand.Execute(null);
						return;
					}

					if (!Helpers.HaveInternetConnection(false))
					{
						PriorViewState = CurrentViewState;
						CurrentViewState = "NoConnectionViewState";
						return;
					}

					// The parameter is optional; the refreshing and refreshed events are raised
					// only when a trial control is passed.
					var trialUserControl = usercontrol as ContinueTrialViewControl;
					if (null != trialUserControl)
					{
						trialUserControl.RaiseRefreshing2Event();
					}
					// Captured on the calling thread so the continuation updates view state and
					// raises control events on the UI thread.
					TaskScheduler ts = TaskScheduler.FromCurrentSynchronizationContext();
					Task<bool> task = _controller.RefreshSignInAsync();
					task.ContinueWith(refresh =>
					{
						if (null != trialUserControl)
						{
							trialUserControl.RaiseRefreshed2Event();
						}

						// Reading Result rethrows the exception if the refresh task faulted.
						if (!refresh.Result)
						{
							// A failed refresh returns to sign-in; a successful one closes the
							// window.
							CurrentViewState = "SignInViewState";
						}
						else
						{
							SignInWindowCommands.CloseCommand.Execute(null);
						}
					}, ts);
				}));
			}
		}

		public System.Windows.Input.ICommand UnlockCommand
		{
			get
			{
				return _unlockCommand ?? (_unlockCommand = new DelegateCommand(delegate
				{
					// Unlike the other commands, this one does not check for a null controller.
					if (_controller.UnlockProductFromKey(Key))
					{
						// The key "reset", in any letter case, clears the entered key and goes
						// back to the trial view instead of registration.
						if (Key.ToLower(CultureInfo.InvariantCulture) == "reset")
						{
							Key = string.Empty;
							CurrentViewState = "ContinueTrialViewState";
						}
						else
						{
							CurrentViewState = "RegistrationViewState";
						}
					}
				}));
			}
		}

		public System.Windows.Input.ICommand RegisterCommand
		{
			get
			{
				return _registerCommand ?? (_registerCommand = new DelegateCommand(delegate
				{
					// Without a controller the command does nothing.
					if (_controller != null)
					{
						_controller.RegisterProduct();
					}
				}));
			}
		}

		public System.Windows.Input.ICommand SubscribeCommand
		{
			get
			{
				return _subscribeCommand ?? (_subscribeCommand = new DelegateCommand(delegate
				{
					if (_controller != null)
					{
						_controller.SubscribeNewsletter();
					}
				}));
			}
		}

		public System.Windows.Input.ICommand SurveyCommand
		{
			get
			{
				return _surveyCommand ?? (_surveyCommand = new DelegateCommand(delegate
				{
					if (_controller != null)
					{
						_controller.TakeSurvey();
					}
				}));
			}
		}

		#endregion COMMAND ASSOCIATIONS
	}
}
