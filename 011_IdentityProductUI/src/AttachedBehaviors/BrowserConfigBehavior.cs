/*
 * Configures a WebBrowser once it has loaded by wrapping it in a WebBrowserHostUIHandler with
 * drag-drop and the context menu disabled and script errors and scrollbars suppressed; subclasses
 * reach the browser and the handler through the protected properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Identity.Product.UI.Impl;
using WPFElements.Helpers;

namespace Identity.Product.UI.AttachedBehaviors
{
    internal class BrowserConfigBehavior : Behavior<WebBrowser>
    {
        protected WebBrowser AttachedElement { get; set; }

        /// <summary>
        /// Assigned only in the Loaded handler, so it stays null until the browser has loaded.
        /// </summary>
        protected WebBrowserHostUIHandler Handler { get; private set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AttachedElement = AssociatedObject;
            AttachedElement.Loaded += AttachedElement_Loaded;
        }

        private void AttachedElement_Loaded(object sender, RoutedEventArgs e)
        {
            Handler = new WebBrowserHostUIHandler(AttachedElement)
                          {
                              AllowDragDrop = false,
                              IsWebBrowserContextMenuEnabled = false,
                              ScriptErrorsSuppressed = true,
                              ScrollbarsSuppressed = true
                          };
        }
    }
}
