/*
 * Extends the browser configuration to react to each completed page load. It sorts the page's host
 * and path into categories, turns scrollbars on for the recognised provider, account, sign-up and
 * error pages, and sets the window size on the SignInViewModel taken from the browser's
 * DataContext. Only the first matching category in the if/else chain decides the size.
 */
using System;
using Identity.Product.UI.ViewModel;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Navigation;

namespace Identity.Product.UI.AttachedBehaviors
{
    internal class BrowserResizerBehavior : BrowserConfigBehavior
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // AttachedElement is set by the base OnAttached, so this subscription must come after
            // that call.
            AttachedElement.LoadCompleted += AttachedElement_LoadCompleted;
        }

        private static bool IsTwitterHost(string host)
        {
            return host == "api.twitter.com"
                || host == "twitter.com"
                || host == "www.twitter.com";
        }

        private static bool IsGoogleHost(string host)
        {
            return host == "accounts.google.com"
                || host == "google.com"
                || host == "www.google.com";
        }

        private static bool IsObsaDexHost(string host)
        {
            return host == "www.obsadex.com"
                || host == "obsadex.com";
        }

        private static bool IsObsaDexSignInHost(string host)
        {
            return host == "signin.cloud.dev-env.example"
                || host == "signin.obsadex.com"
                || host == "signin.obsadex.localhost"
                || host == "signin.stage-env.example";
        }

        private void AttachedElement_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // Throws InvalidCastException if the DataContext is some other type; a null
            // DataContext skips all resizing.
            var vm = (SignInViewModel)AttachedElement.DataContext;
            if (vm == null) { return; }

            // Pages on the host of this fixed URL leave both the scrollbar setting and the window
            // size untouched.
            if (e.Uri.Host == new System.Uri("http://www.identity-product-sdk-win.foo/").Host)
            {
                return;
            }

            var isTwitterLink = IsTwitterHost(e.Uri.Host);
            var isGoogleLink = IsGoogleHost(e.Uri.Host);
            var isObsaDexLink = IsObsaDexHost(e.Uri.Host);
            // Uri.Segments keeps trailing slashes: a path /Account/SignUp gives "/", "Account/",
            // "SignUp" and matches, while /Account/SignUp/ ends in "SignUp/" and does not.
            var isSignUpLink = IsObsaDexSignInHost(e.Uri.Host)
                               && Array.IndexOf(e.Uri.Segments, "SignUp") != -1;

            // By the same rule, "ServerError" matches only as the last segment, and "Error/"
            // matches only when another slash follows, as in /Error/Details.
            var isErrorPageLink = Array.IndexOf(e.Uri.Segments, "ServerError") != -1
                                  || Array.IndexOf(e.Uri.Segments, "Error/") != -1;

            // Scrollbars stay hidden unless at least one category matched.
            Handler.ScrollbarsSuppressed = !isTwitterLink
                                           && !isGoogleLink
                                           && !isObsaDexLink
                                           && !isSignUpLink
                                           && !isErrorPageLink;

            if (isTwitterLink)
            {
                vm.WindowWidth = 396;
                vm.WindowHeight = 530;
            }
            else if (isGoogleLink)
            {
                vm.WindowWidth = 430;
                vm.WindowHeight = 570;
            }
            else if (isObsaDexLink)
            {
                vm.WindowWidth = 430;
                vm.WindowHeight = 480;
            }
            else if (isSignUpLink)
            {
                vm.WindowWidth = 430;
                vm.WindowHeight = 550;
            }
            else if (isErrorPageLink)
            {
                vm.WindowWidth = 430;
                vm.WindowHeight = 500;
            }
            else
            {
                vm.WindowWidth = 430;
                vm.WindowHeight = 480;
            }
        }
    }
}
