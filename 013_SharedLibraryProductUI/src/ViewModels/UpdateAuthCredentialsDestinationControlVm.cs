/*
 * Backs a panel where the user re-authenticates an account. The constructor builds the address to
 * load, adding a signintoken query parameter when a token is given, and fills in the prompt text.
 * Each new TargetUri is checked against DestinationShowUriComponent, and OnCredentialsUpdated is
 * raised when its path contains it.
 */
using System;
using System.Web;

namespace SharedLibrary.Product.UI.ViewModels
{
    public class UpdateAuthCredentialsDestinationControlVm : DestinationControlVm
    {
        private Uri _sourceUri;
        private Uri _targetUri;
        public event EventHandler OnCredentialsUpdated;
        private string _updateAuthText;

        public UpdateAuthCredentialsDestinationControlVm(Uri redirectUri, string accountName, string signInToken = null)
        {
            // The redirect address is required, since SourceUri is built from it.
            if (redirectUri == null)
                throw new ArgumentNullException("redirectUri");

            var redirectUriToLoad = redirectUri;

            // For example, a query a=1 with token t becomes a=1&signintoken=t; an existing
            // signintoken value is replaced rather than duplicated.
            if (!string.IsNullOrWhiteSpace(signInToken))
            {
                //Add signintoken to existing query
                //Yes, this is gross, but necessary to add a signintoken to what
                //we know is a proper URI but may not have a query component
                var uriBuilder = new UriBuilder(redirectUriToLoad);
                var queryCollection = HttpUtility.ParseQueryString(uriBuilder.Query);
                queryCollection["signintoken"] = signInToken;
                uriBuilder.Query = queryCollection.ToString();
                redirectUriToLoad = uriBuilder.Uri;
            }
            SourceUri = redirectUriToLoad;

            UpdateAuthText = string.Format(Resources.Resources.UpdateAuthenticationText, accountName);
            SuppressCookiePersistence();
        }

        public Uri SourceUri
        {
            get { return _sourceUri; }
            set
            {
                if (_sourceUri == value) return;
                _sourceUri = value;
                OnPropertyChanged("SourceUri");
            }
        }

        public Uri TargetUri
        {
            get { return _targetUri; }
            set
            {
                if (_targetUri == value) return;
                _targetUri = value;
                OnPropertyChanged("TargetUri");
                // Each distinct new address triggers the check, so completion is detected through
                // this setter alone.
                CheckIfAuthCredentialsUpdated();
            }
        }

        public string UpdateAuthText
        {
            get { return _updateAuthText; }
            set
            {
                if (_updateAuthText == value) return;
                _updateAuthText = value;
                OnPropertyChanged("UpdateAuthText");
            }
        }

        private void CheckIfAuthCredentialsUpdated()
        {
            // Copied to a local first so the handler tested for null is the one invoked.
            var handler = OnCredentialsUpdated;

            if (_targetUri.AbsolutePath.Contains(DestinationShowUriComponent) && handler != null)
                handler(this, new EventArgs());
        }
    }
}
