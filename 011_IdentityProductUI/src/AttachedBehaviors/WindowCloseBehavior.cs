/*
 * Decides the DialogResult of the sign-in window when the user closes a window shown modally and
 * no result was set yet. The checks run in order, so a missing internet connection yields true
 * before the trial and sign-in conditions are looked at. Any exception is logged and swallowed,
 * and the close goes ahead.
 */
using System;
using Identity.Product.Logging;
using Identity.Product.UI.ViewModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Interop;

namespace Identity.Product.UI.AttachedBehaviors
{
    internal class WindowCloseBehavior : Behavior<Window>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            Window.Closing += OnWindowClosing;
        }

        private Window Window { get { return AssociatedObject; } }

        private SignInViewModel ViewModel { get { return (SignInViewModel)Window.DataContext; } }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                if (Window.IsLoaded)
                {
                    // ComponentDispatcher.IsThreadModal is true while a modal dialog runs on this
                    // thread, as under ShowDialog; otherwise no result is set here.
                    if (ComponentDispatcher.IsThreadModal)
                    {
                        // A result already set elsewhere, such as by a button, is kept.
                        if (Window.DialogResult != null)
                        {
                            return;
                        }

                        if (!Helpers.HaveInternetConnection(false))
                        {
                            Window.DialogResult = true;
                        }
                        else if (ViewModel.PurchaseVm.TrialExpired && !ViewModel.IsRegistered)
                        {
                            Window.DialogResult = false;
                        }
                        else if (ViewModel.IsRegistered || ViewModel.SignedIn)
                        {
                            Window.DialogResult = true;
                        }
                        else if (!ViewModel.SignedIn
                                 && ViewModel.ProfileVm.FirstRun
                                 && ViewModel.ProfileVm.SignInMandatory)
                        {
                            // The result is false only for a first-run user who hasn't signed in
                            // when sign-in is mandatory.
                            Window.DialogResult = false;
                        }
                        else
                        {
                            Window.DialogResult = true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
            }
        }
    }
}
