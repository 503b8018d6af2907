using System;
using System.Web;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// Control that shows the service's destination list page, signed in with the sign-in token,
	/// where the user connects a new destination. OnNewDestinationAdded is raised once navigation
	/// reaches a destination-show path.
	/// </summary>
	public class NewDestinationControlVm : DestinationControlVm
	{
		private Uri _sourceUri;
		private Uri _targetUri;
		public event EventHandler OnNewDestinationAdded;

		public NewDestinationControlVm(string apiBaseUrl, string signInToken)
		{
			var uriBuilder = new UriBuilder(new Uri(new Uri(apiBaseUrl), DestinationListUriComponent));
			if (!string.IsNullOrWhiteSpace(signInToken))
			{
				var queryCollection = HttpUtility.ParseQueryString(uriBuilder.Query);
				queryCollection["signintoken"] = signInToken;
				uriBuilder.Query = queryCollection.ToString();
			}
			SourceUri = uriBuilder.Uri;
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

				var handler = OnNewDestinationAdded;
				if (_targetUri != null && _targetUri.AbsolutePath.Contains(DestinationShowUriComponent) && handler != null)
					handler(this, new EventArgs());
			}
		}
	}
}
