using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Identity.Product.UI.Impl;
using Identity.Product.UI.Resources;
using IIdentityController = Identity.Product.UI.Interfaces.IAccountController;

namespace Identity.Product.UI.ViewModel
{
    /// <summary>
    /// ViewModel for the product view.
    /// </summary>
    public sealed class ProductViewModel : WPFCommonViewModel.ViewModel.ViewModelBase
    {
        /// <summary>
        /// Reference to the user's account as established by the implementation of this interface.
        /// </summary>
        private readonly IIdentityController _controller;

        #region Properties

        /// <summary>
        /// Language.
        /// </summary>
        private string _language = "ENU";

        /// <summary>
        /// Name of the product.
        /// </summary>
        private string _productName;

        /// <summary>
        /// Image of the product.
        /// </summary>
        private ImageSource _logo;

        /// <summary>
        /// Product price string.
        /// </summary>
        private string _price;

        /// <summary>
        /// Register button text that overrides the default text.
        /// </summary>
        private string _registerProductText;

        /// <summary>
        /// Buy button text.
        /// </summary>
        private string _buyAndPriceText;

        #endregion

        #region Command Fields

        /// <summary>
        /// The command executed when the user clicks the purchase button.
        /// </summary>
        private ICommand _buyCommand;

        /// <summary>
        /// The command to disable startup of the application with Windows.
        /// </summary>
        private ICommand _removeStartupCommand;
        #endregion

        /// <summary>mapping from supported language codes to .NET cultures</summary>
        private static readonly Dictionary<string, string> LanguageCodeMapping;

        /// <summary>
        /// Initializes a new instance of the product view model.
        /// </summary>
        public ProductViewModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the product view model.
        /// </summary>
        /// <param name="controller">app controller that hides all I/O complexities</param>
        public ProductViewModel(IIdentityController controller)
        {
            // The parameterless constructor leaves the controller null, so BuyCommand and
            // RemoveStartupCommand would throw when executed; only this constructor gives them
            // something to call.
            _controller = controller;
        }

        /// <summary>
        /// Static constructor to initialize language mapping.
        /// </summary>
        static ProductViewModel()
        {
            // Keys are upper-case three-letter codes because the Language setter upper-cases its
            // value before the lookup; only these three codes are accepted.
            LanguageCodeMapping = new Dictionary<string, string>();
            LanguageCodeMapping.Add("ENU", "en");
            LanguageCodeMapping.Add("DEU", "de-DE");
            LanguageCodeMapping.Add("JPN", "ja-JP");
        }

        /// <summary>
        /// Gets or sets the ISO 3 letter language code.
        /// </summary>
        public string Language
        {
            get { return _language; }
            set {
                // Upper-casing lets "deu" and "DEU" both match the mapping; a null value throws
                // here before any culture change.
                _language = value.ToUpper();
                // An unmapped code throws KeyNotFoundException after _language has already been
                // stored, so the getter then returns a code that was never applied. Both the
                // formatting culture and the UI culture are switched for the current thread only,
                // which decides the resource strings and number formats used by the text
                // properties below.
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(LanguageCodeMapping[_language]);
            }
        }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        public string ProductName
        {
            get
            {
                return _productName;
            }

            set
            {
                _productName = value;
                OnPropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// Gets or sets the product logo.
        /// </summary>
        public ImageSource Logo
        {
            get
            {
                return _logo;
            }

            set
            {
                _logo = value;
                OnPropertyChanged("Logo");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the product registry entry
        /// will be added to the auto-startup registry key for Windows.
        /// </summary>
        public bool InWindowsStartMenu { get; set; }

        /// <summary>
        /// Gets or sets the product price.
        /// </summary>
        public string Price
        {
            get
            {
                return _price;
            }

            set
            {
                _price = value;
                OnPropertyChanged("Price");
            }
        }

        /// <summary>
        /// Gets or sets the button text.
        /// </summary>
        public string RegisterProductText
        {
            get
            {
                // An override set through the setter wins over the localized default; setting null
                // or empty falls back to the resource text again.
                if (!string.IsNullOrEmpty(_registerProductText))
                {
                    return _registerProductText;
                }

                // The resource string takes the product name as argument {0}; with an empty
                // ProductName the text still formats, just without a name.
                return string.Format(CultureInfo.CurrentCulture, Resources.Resources.RegisterProductButton,
                                     ProductName);
            }

            set
            {
                _registerProductText = value;
            }
        }

        /// <summary>
        /// Gets or sets the buy button text. Incorporates the price if available.
        /// </summary>
        public string BuyNowWithPriceText
        {
            get
            {
                // As with RegisterProductText, a non-empty override replaces the formatted text
                // entirely, including the price.
                if (!string.IsNullOrEmpty(_buyAndPriceText))
                {
                    return _buyAndPriceText;
                }

                // Without a price the plain button text is used, so the price format never shows
                // an empty slot. For example, Price "9.99" yields the price variant with "9.99" in
                // place of {0}. Neither text raises a change notification when Price changes, so
                // bound views only pick it up on their own refresh.
                return string.Format(CultureInfo.CurrentCulture,
                                     string.IsNullOrEmpty(Price)
                                         ? Resources.Resources.BuyNowButton
                                         : Resources.Resources.BuyNowWithPriceButton,
                                     Price);
            }
            
            set
            {
                _buyAndPriceText = value;
            }
        }


        /// <summary>
        /// Gets the PurchaseCommand.
        /// </summary>
        public ICommand BuyCommand
        {
            get
            {
                // The command is created once on first access and cached, so every binding shares
                // the same instance.
                return _buyCommand ?? (_buyCommand = new DelegateCommand(unused => _controller.PurchaseProduct()));
            }
        }

        /// <summary>
        /// Gets the RemoveStartupCommand.
        /// </summary>
        public ICommand RemoveStartupCommand
        {
            get
            {
                return _removeStartupCommand ?? (_removeStartupCommand = 
                    new DelegateCommand(unused => _controller.BlockAutoStart()));
            }
        }
    }
}
