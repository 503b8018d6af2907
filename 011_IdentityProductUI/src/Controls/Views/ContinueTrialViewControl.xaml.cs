/*
 * Gives the continue-trial view two direct routed events, Refreshing2 and Refreshed2, and a
 * handler that logs visual state changes. Code subscribes to the events with ordinary C# event
 * syntax and fires them through the two public raise methods. Handlers are kept in WPF's
 * per-element handler store. Raising an event runs the handlers attached to this control before
 * the call returns; direct routing does not pass the event to parent or child elements.
 */
namespace Identity.Product.UI.Controls.Views
{
    using System.Windows;

    using Identity.Product.Logging;

    /// <summary>
    /// Interaction logic for ContinueTrialViewControl.xaml
    /// </summary>
    public partial class ContinueTrialViewControl
    {
        /// <summary>
        /// The Refreshing2 event
        /// </summary>
        public static readonly RoutedEvent Refreshing2Event = EventManager.RegisterRoutedEvent(
                                                                                              "Refreshing2",
                                                                                              RoutingStrategy.Direct,
                                                                                              typeof (
                                                                                                  RoutedEventHandler),
                                                                                              typeof (
                                                                                                  WelcomeViewControl));

        /// <summary>
        /// The Refreshed2 event
        /// </summary>
        public static readonly RoutedEvent Refreshed2Event = EventManager.RegisterRoutedEvent(
                                                                                              "Refreshed2",
                                                                                              RoutingStrategy.Direct,
                                                                                              typeof (
                                                                                                  RoutedEventHandler),
                                                                                              typeof (
                                                                                                  WelcomeViewControl));

        /// <summary>
        /// Initializes a new instance of the <see cref="ContinueTrialViewControl"/> class.
        /// </summary>
        public ContinueTrialViewControl()
        {
            // Builds the element tree declared in the XAML half of this partial class; named
            // elements from the markup are only set once this returns.
            this.InitializeComponent();
        }

        /// <summary>
        /// Occurs when [refreshing].
        /// </summary>
        public event RoutedEventHandler Refreshing2
        {
            // The registration gives WelcomeViewControl as the owner type, as that class's own
            // Refreshing event does, and WPF rejects two routed events with the same name on one
            // owner type, so the 2 in the name keeps them apart.
            add { this.AddHandler(Refreshing2Event, value); }
            remove { this.RemoveHandler(Refreshing2Event, value); }
        }

        /// <summary>
        /// Occurs when [refreshed].
        /// </summary>
        public event RoutedEventHandler Refreshed2
        {
            // Same owner-type pairing as Refreshing2; the 2 separates this name from
            // WelcomeViewControl's Refreshed event.
            add { this.AddHandler(Refreshed2Event, value); }
            remove { this.RemoveHandler(Refreshed2Event, value); }
        }

        /// <summary>
        /// Raises the Refreshing2 event.
        /// </summary>
        public void RaiseRefreshing2Event()
        {
            // Each call builds new args, and RaiseEvent sets this control as the source; only
            // handlers attached to this instance run.
            this.RaiseEvent(new RoutedEventArgs(Refreshing2Event));
        }

        /// <summary>
        /// Raises the Refreshed2 event.
        /// </summary>
        public void RaiseRefreshed2Event()
        {
            // Nothing in this class links the two events, so each raise method fires on its own.
            this.RaiseEvent(new RoutedEventArgs(Refreshed2Event));
        }

        /// <summary>
        /// Logs the visual state group changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="VisualStateChangedEventArgs"/> instance containing the event data.</param>
        private void LogVisualStateGroupChanged(object sender, VisualStateChangedEventArgs args)
        {
            // The signature fits VisualStateGroup.CurrentStateChanged. A null state prints as
            // {null}, so a change from no state to one named Busy logs '--- CurrentStateChanged:
            // {null} --> Busy ---'.
            Log.Info(
                     string.Format(
                                   "--- CurrentStateChanged: {0} --> {1} ---",
                                   args.OldState == null ? "{null}" : args.OldState.Name,
                                   args.NewState == null ? "{null}" : args.NewState.Name));
        }
    }
}
