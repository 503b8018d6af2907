/*
 * Navigates the attached WebBrowser whenever the bindable ContentUrl changes, so a view model can
 * drive the browser's location through a Uri property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Identity.Product.UI.AttachedBehaviors
{
    internal class BrowserNavigationBehavior : Behavior<WebBrowser>
    {
        /// <summary>
        /// Default null; every change runs OnContentUrlChanged, which is the only place navigation
        /// starts.
        /// </summary>
        public static readonly DependencyProperty ContentUrlProperty = DependencyProperty.Register(
            "ContentUrl",
            typeof(Uri),
            typeof(BrowserNavigationBehavior),
            new PropertyMetadata(null, OnContentUrlChanged));

        public Uri ContentUrl
        {
            get { return GetValue(ContentUrlProperty) as Uri; }
            set { SetValue(ContentUrlProperty, value); }
        }

        protected WebBrowser AttachedElement { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AttachedElement = AssociatedObject;
        }

        /// <summary>
        /// Does nothing before attachment or when the URL is null, so a value set before OnAttached
        /// is only navigated to on a later change.
        /// </summary>
        private void NavigateToContentUrl()
        {
            if (AttachedElement != null && ContentUrl != null)
            {
                AttachedElement.Navigate(ContentUrl);
            }
        }

        private static void OnContentUrlChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((BrowserNavigationBehavior) sender).NavigateToContentUrl();
        }
    }
}
