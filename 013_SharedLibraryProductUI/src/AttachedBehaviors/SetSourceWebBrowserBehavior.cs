/*
 * Copies the bindable SourceUri onto a WebBrowser's Source, but only when the browser raises
 * Loaded. Changing SourceUri afterwards is not pushed to the browser until it loads again. Attach
 * subscribes to Loaded and detach unsubscribes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace SharedLibrary.Product.UI.AttachedBehaviors
{
	public class SetSourceWebBrowserBehavior : Behavior<WebBrowser>
	{
		public Uri SourceUri
		{
			get { return (Uri)GetValue(SourceUriProperty); }
			set { SetValue(SourceUriProperty, value); }
		}

		public static readonly DependencyProperty SourceUriProperty = DependencyProperty.Register("SourceUri", typeof(Uri), typeof(SetSourceWebBrowserBehavior), new PropertyMetadata(null));

		protected override void OnAttached()
		{
			AssociatedObject.Loaded += OnLoadComplete;
			base.OnAttached();
		}

		protected override void OnDetaching()
		{
			AssociatedObject.Loaded -= OnLoadComplete;
			base.OnDetaching();
		}

		private void OnLoadComplete(object sender, RoutedEventArgs eventArgs)
		{
			var webBrowser = sender as WebBrowser;
			if (webBrowser == null)
			{
				return;
			}

			webBrowser.Source = SourceUri;
		}
	}
}
