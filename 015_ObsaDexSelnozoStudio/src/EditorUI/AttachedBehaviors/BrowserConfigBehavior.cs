/*
 * Configures a WebBrowser when the behavior attaches. It first navigates to about:blank. Once the
 * control has loaded, it wraps the control in a WebBrowserHostUIHandler that turns off
 * drag-and-drop and the browser context menu, suppresses script errors and leaves scrollbars on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using WPFElements.Helpers;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    internal class BrowserConfigBehavior : Behavior<WebBrowser>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AttachedElement = this.AssociatedObject;
            this.AttachedElement.Loaded += this.AttachedElement_Loaded;
            this.AttachedElement.Navigate("about:blank");
        }

        private void AttachedElement_Loaded(object sender, RoutedEventArgs e)
        {
            this.Handler = new WebBrowserHostUIHandler(this.AttachedElement);
            this.Handler.AllowDragDrop = false;
            this.Handler.IsWebBrowserContextMenuEnabled = false;
            this.Handler.ScriptErrorsSuppressed = true;
            this.Handler.ScrollbarsSuppressed = false;
        }

        protected WebBrowser AttachedElement { get; set; }

        protected WebBrowserHostUIHandler Handler { get; private set; }
    }
}
