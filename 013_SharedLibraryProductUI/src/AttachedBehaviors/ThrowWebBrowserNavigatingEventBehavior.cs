/*
 * Mirrors each WebBrowser navigation target into the TargetUri dependency property so a binding
 * can observe it. Navigating is hooked on attach and unhooked on detach. Each event overwrites
 * TargetUri, and the navigation itself is never cancelled or altered.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Navigation;

namespace SharedLibrary.Product.UI.AttachedBehaviors
{
	public class ThrowWebBrowserNavigatingEventBehavior : Behavior<WebBrowser>
	{
		public Uri TargetUri
		{
			get { return (Uri)GetValue(TargetUriProperty); }
			set { SetValue(TargetUriProperty, value); }
		}

		public static readonly DependencyProperty TargetUriProperty = DependencyProperty.Register("TargetUri", typeof(Uri), typeof(ThrowWebBrowserNavigatingEventBehavior), new PropertyMetadata(null));

		protected override void OnAttached()
		{
			AssociatedObject.Navigating += OnNavigating;
			base.OnAttached();
		}

		protected override void OnDetaching()
		{
			AssociatedObject.Navigating -= OnNavigating;
			base.OnDetaching();
		}

		private void OnNavigating(object sender, NavigatingCancelEventArgs eventArgs)
		{
			// Set when navigation starts, so TargetUri holds the requested address whether or not
			// the page later loads.
			TargetUri = eventArgs.Uri;
		}
	}
}
