/*
 * Clips an attached element to the outline of a separate Shape sized to the element. The clip is
 * recomputed on each SizeChanged of the element and whenever ShouldClip changes. ClipShape has no
 * change callback, so a new shape takes effect only on the next resize or toggle. Turning
 * ShouldClip off sets the element's Clip to null.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    public class ClipWithShapeBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty ClipShapeProperty = DependencyProperty.Register("ClipShape", typeof(Shape), typeof(ClipWithShapeBehavior), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to true. OnShouldClipChanged reapplies or removes the clip when this value
        /// changes.
        /// </summary>
        public static readonly DependencyProperty ShouldClipProperty = DependencyProperty.Register("ShouldClip", typeof(bool), typeof(ClipWithShapeBehavior), new PropertyMetadata(true, OnShouldClipChanged));

        private FrameworkElement _attachedElement;

        public Shape ClipShape
        {
            get { return (Shape)GetValue(ClipShapeProperty); }
            set { SetValue(ClipShapeProperty, value); }
        }
        public bool ShouldClip
        {
            get { return (bool)GetValue(ShouldClipProperty); }
            set { SetValue(ShouldClipProperty, value); }
        }

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;

            _attachedElement.SizeChanged += AttachedElementSizeChanged;
        }

        private void AttachedElementSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ClipElement(ShouldClip, e.NewSize);
        }

        void ClipElement(bool shouldClip, Size elementSize)
        {
            if (this.ClipShape == null || _attachedElement == null)
                return;

            // Laying out the shape at the element's size makes its geometry match the area being
            // clipped before the geometry is read.
            ClipShape.Measure(elementSize);
            ClipShape.Arrange(new Rect(elementSize));

            PathGeometry clippingGeometry = null;
            if (shouldClip)
            {
                //use reflection to access Shape.DefiningGeometry
                PropertyInfo pi = typeof(Shape).GetProperty("DefiningGeometry", BindingFlags.Instance | BindingFlags.NonPublic);
                // DefiningGeometry is non-public, so it is read through reflection. Flattening
                // produces a new PathGeometry with curves approximated by line segments.
                clippingGeometry = ((Geometry)pi.GetValue(ClipShape, null)).GetFlattenedPathGeometry();

                //bottom-align
                switch (ClipShape.VerticalAlignment)
                {
                    case System.Windows.VerticalAlignment.Bottom:
                        // Moves the geometry down so its bottom meets the element's bottom. For
                        // example, element height 100 and geometry height 40 give a shift of 60. A
                        // geometry taller than the element gives 0 instead of being moved up.
                        var yTranslation = Math.Max(elementSize.Height - clippingGeometry.Bounds.Height, 0.0);
                        clippingGeometry = new PathGeometry(clippingGeometry.Figures, clippingGeometry.FillRule, new TranslateTransform(0.0, yTranslation));
                        break;
                    default:
                        //no default actions
                        break;
                }
            }

            // When shouldClip is false the geometry is still null here, which removes any earlier
            // clip.
            _attachedElement.Clip = clippingGeometry;
        }

        private static void OnShouldClipChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((ClipWithShapeBehavior)sender).OnShouldClipChanged((bool)e.NewValue);
        }

        private void OnShouldClipChanged(bool shouldClip)
        {
            // A change that arrives before OnAttached has run is ignored. The first SizeChanged
            // then applies the clip.
            if (_attachedElement == null)
                return;

            ClipElement(shouldClip, new Size(_attachedElement.ActualWidth, _attachedElement.ActualHeight));
        }
    }
}
