/*
 * Code-behind for the account control; it turns the sign-out click into a SignOutClicked routed
 * event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace Identity.Product.UI.Controls
{
    public partial class AccountControl
    {
        public AccountControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Direct routing means only handlers attached to this AccountControl receive the event; it
        /// does not bubble up to ancestors.
        /// </summary>
        public static readonly RoutedEvent SignOutClickedEvent = EventManager.RegisterRoutedEvent(
            "SignOutClicked", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof (AccountControl));

        public event RoutedEventHandler SignOutClicked { add { AddHandler(SignOutClickedEvent, value); } remove { RemoveHandler(SignOutClickedEvent, value); } }

        /// <summary>
        /// Public, so code can raise the event without a click.
        /// </summary>
        public void RaiseSignOutClickedEvent()
        {
            RaiseEvent(new RoutedEventArgs(SignOutClickedEvent));
        }

        private void OnSignOutClick(object sender, RoutedEventArgs e)
        {
            RaiseSignOutClickedEvent();
        }
    }
}
