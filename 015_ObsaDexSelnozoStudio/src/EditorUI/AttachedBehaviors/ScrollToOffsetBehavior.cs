/*
 * Lets a binding drive a ScrollViewer's offsets: setting VerticalOffsetToMatch or
 * HorizontalOffsetToMatch scrolls the attached viewer to that value. The scroll is done inside
 * each property's coerce callback, which WPF runs while setting the value. The value is returned
 * unchanged, so the property keeps what was set. Values set before OnAttached find no viewer and
 * do not scroll.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    class ScrollToOffsetBehavior : Behavior<ScrollViewer>
    {
        /// <summary>
        /// Null until attached; both coerce callbacks check it before scrolling.
        /// </summary>
        private ScrollViewer _attachedScrollViewer;

        protected override void OnAttached()
        {
            _attachedScrollViewer = AssociatedObject;
        }

        private static void OnChangedVerticalOffset(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// The cast keeps this callback a no-op for any object other than this behavior.
        /// </summary>
        private static object CoerceVerticalOffset(DependencyObject d, object value)
        {
            var scrollSync = d as ScrollToOffsetBehavior;
            if (scrollSync != null)
            {
                if (scrollSync._attachedScrollViewer != null)
                {

                    scrollSync._attachedScrollViewer.ScrollToVerticalOffset((double)value);
                }
            }

            // Returning the value as given means coercion never alters what a binding supplies.
            return (double)value;
        }

        /// <summary>
        /// Registered with both a changed and a coerce callback; the scrolling happens in the
        /// coerce step.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetToMatchProperty =
            DependencyProperty.Register("VerticalOffsetToMatch", typeof(double), typeof(ScrollToOffsetBehavior),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnChangedVerticalOffset),new CoerceValueCallback(CoerceVerticalOffset)));

        public double VerticalOffsetToMatch
        {
            set
            {
                SetValue(VerticalOffsetToMatchProperty, value);
            }
            get
            {
                return (double)GetValue(VerticalOffsetToMatchProperty);
            }
        }

        private static void OnChangedHorizontalOffset(DependencyObject d, DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Follows the same path as the vertical callback but scrolls horizontally, so the two axes
        /// can be driven independently.
        /// </summary>
        private static object CoerceHorizontalOffset(DependencyObject d, object value)
        {
            var scrollSync = d as ScrollToOffsetBehavior;
            if (scrollSync != null)
            {
                if (scrollSync._attachedScrollViewer != null)
                {
                    scrollSync._attachedScrollViewer.ScrollToHorizontalOffset((double)value);
                }
            }

            return (double)value;
        }

        public static readonly DependencyProperty HorizontalOffsetToMatchProperty =
            DependencyProperty.Register("HorizontalOffsetToMatch", typeof(double), typeof(ScrollToOffsetBehavior),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnChangedHorizontalOffset), new CoerceValueCallback(CoerceHorizontalOffset)));

        public double HorizontalOffsetToMatch
        {
            set
            {
                SetValue(HorizontalOffsetToMatchProperty, value);
            }
            get
            {
                return (double)GetValue(HorizontalOffsetToMatchProperty);
            }
        }
    }
}
