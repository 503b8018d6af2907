/*
 * When the element loads, scrolls it into view with a 50-pixel margin on each side. This happens
 * only if its data context is a MediaViewModelBase whose ScrollIntoViewOnLoaded is set.
 */
using System;
using System.Windows;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    internal class BringMediaIntoView : Behavior<FrameworkElement>
    {
        private FrameworkElement _attachedElement;

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.Loaded += AttachedElementLoaded;
        }

        private void AttachedElementLoaded(object sender, EventArgs e)
        {
            var mediaVM = _attachedElement.DataContext as MediaViewModelBase;
            bool scrollIntoViewOnLoaded = false;
            if (mediaVM != null)
            {
                scrollIntoViewOnLoaded = mediaVM.ScrollIntoViewOnLoaded;
            }

            if (scrollIntoViewOnLoaded)
            {
                Rect rect = new Rect(_attachedElement.RenderSize);
                // The rect starts at the element's origin with its rendered size. Inflate grows it
                // by 50 on each side, so 200x40 becomes 300x140 starting at (-50,-50).
                rect.Inflate(50, 50);

                _attachedElement.BringIntoView(rect);
            }
        }
    }
}
