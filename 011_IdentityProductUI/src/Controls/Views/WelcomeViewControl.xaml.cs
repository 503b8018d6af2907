/*
 * Gives the welcome view two direct routed events, Refreshing and Refreshed, and a handler that
 * logs visual state changes. The events are exposed as C# events and fired by two public raise
 * methods. Handlers live in the element's handler store and run on this control only, during the
 * raise call.
 */
namespace Identity.Product.UI.Controls.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    using Identity.Product.Logging;

    /// <summary>
    /// Interaction logic for WelcomeViewControl.xaml
    /// </summary>
    public partial class WelcomeViewControl
    {
        /// <summary>
        /// This class is the owner type, and ContinueTrialViewControl registers its Refreshing2
        /// under the same owner, so the two names must never match.
        /// </summary>
        public static readonly RoutedEvent RefreshingEvent = EventManager.RegisterRoutedEvent(
                                                                                              "Refreshing",
                                                                                              RoutingStrategy.Direct,
                                                                                              typeof (
                                                                                                  RoutedEventHandler),
                                                                                              typeof (
                                                                                                  WelcomeViewControl));

        /// <summary>
        /// With direct routing, only handlers attached to the WelcomeViewControl that raises the
        /// event are invoked; its parents never receive it.
        /// </summary>
        public static readonly RoutedEvent RefreshedEvent = EventManager.RegisterRoutedEvent(
                                                                                             "Refreshed",
                                                                                             RoutingStrategy.Direct,
                                                                                             typeof (
                                                                                                 RoutedEventHandler),
                                                                                             typeof (
                                                                                                 WelcomeViewControl));

        public WelcomeViewControl()
        {
            // Named elements declared in the XAML stay null until this runs.
            this.InitializeComponent();
        }

        public event RoutedEventHandler Refreshing
        {
            // Add and remove forward to the routed handler store rather than a delegate field, so
            // handlers added through AddHandler go into the same list.
            add { this.AddHandler(RefreshingEvent, value); }
            remove { this.RemoveHandler(RefreshingEvent, value); }
        }

        public event RoutedEventHandler Refreshed
        {
            add { this.AddHandler(RefreshedEvent, value); }
            remove { this.RemoveHandler(RefreshedEvent, value); }
        }

        public void RaiseRefreshingEvent()
        {
            // All handlers run before this returns, with this control as the source.
            this.RaiseEvent(new RoutedEventArgs(RefreshingEvent));
        }

        public void RaiseRefreshedEvent()
        {
            this.RaiseEvent(new RoutedEventArgs(RefreshedEvent));
        }

        private void LogVisualStateGroupChanged(object sender, VisualStateChangedEventArgs args)
        {
            // A null old or new state prints as {null}, e.g. '--- CurrentStateChanged: {null} -->
            // Ready ---'.
            Log.Info(
                     string.Format(
                                   "--- CurrentStateChanged: {0} --> {1} ---",
                                   args.OldState == null ? "{null}" : args.OldState.Name,
                                   args.NewState == null ? "{null}" : args.NewState.Name));
        }
    }
}
