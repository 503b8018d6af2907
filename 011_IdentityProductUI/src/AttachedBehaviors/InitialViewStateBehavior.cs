/*
 * Picks the sign-in window's first view state when it loads, unless one is already set. It checks
 * in order: plain sign-in, then an expired trial on an unregistered product, then registration and
 * first-run status.
 */
using Identity.Product.UI.ViewModel;
using System.Windows;
using System.Windows.Interactivity;

namespace Identity.Product.UI.AttachedBehaviors
{
    internal class InitialViewStateBehavior : Behavior<Window>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnWindowLoaded;
        }

        private SignInViewModel ViewModel
        {
            get { return (SignInViewModel)AssociatedObject.DataContext; }
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(ViewModel.CurrentViewState))
            {
                // State is already being managed, don't mess with it...
                return;
            }

            // Collapses the window when there is no sign-in content URI, but still goes on to pick
            // a view state.
            if (ViewModel.SignInContentUri == null)
            {
                AssociatedObject.Visibility = Visibility.Collapsed;
            }

            if (ViewModel.PlainSignIn)
            {
                ViewModel.CurrentViewState = "SignInViewState";
                return;
            }

            if (ViewModel.PurchaseVm.TrialExpired && !ViewModel.IsRegistered)
            {
                // An expired extended trial with TrialExtensionNoticeCount 2 or more shows
                // TrialEndedViewState; with count 1, or with no extended trial, it shows
                // ExpiredViewState.
                ViewModel.CurrentViewState =
                    ViewModel.PurchaseVm.IsExtendedTrial
                    && ViewModel.PurchaseVm.TrialExtensionNoticeCount >= 2
                    ? "TrialEndedViewState"
                    : "ExpiredViewState";
                return;
            }

            if (!ViewModel.IsRegistered)
            {
                // Unregistered with the trial still running: the first run shows the welcome
                // state, and later runs show the continue-trial state.
                ViewModel.CurrentViewState = ViewModel.ProfileVm.FirstRun
                                                 ? "WelcomeViewState"
                                                 : "ContinueTrialViewState";
            }
            else
            {
                ViewModel.CurrentViewState = "SignInViewState";
            }
        }
    }
}
