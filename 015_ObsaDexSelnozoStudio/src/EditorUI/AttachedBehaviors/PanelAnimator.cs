/*
 * Animates the children of a panel from where they were to where layout has just put them. On
 * every LayoutUpdated pass, each child's layout offset inside the panel is measured and compared
 * with the offset remembered from the previous pass in a private attached property. If the offset
 * changed, the child gets a fresh TranslateTransform that animates from the old offset back to
 * zero. SizeChanged raises a flag that lets the next completed layout pass skip animating unless
 * ShouldAnimateOnPanelResize is set, and that pass clears the flag. Each child can opt out through
 * the ShouldAnimateObjectLocation attached property, and timing comes from Duration and Equation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.EditorUI.Animations;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{ 
    public class PanelAnimator : Behavior<Panel>
    {
        private Panel _attachedElement;
        /// <summary>
        /// Set by SizeChanged and cleared at the end of each layout pass that runs to completion,
        /// so a resize suppresses animation for the pass that follows it; a pass that returns early
        /// leaves the flag set for the next one.
        /// </summary>
        private bool _panelResizing;

        /// <summary>
        /// When false, moved children get no horizontal animation: the fresh TranslateTransform has
        /// X at 0, so they jump sideways and, if ShouldAnimateY is true, slide only vertically.
        /// </summary>
        public static readonly DependencyProperty ShouldAnimateXProperty = DependencyProperty.Register("ShouldAnimateX",
                                                                                                       typeof(bool),
                                                                                                       typeof(PanelAnimator),
                                                                                                       new PropertyMetadata(true));

        public static readonly DependencyProperty ShouldAnimateYProperty = DependencyProperty.Register("ShouldAnimateY",
                                                                                                       typeof(bool),
                                                                                                       typeof(PanelAnimator),
                                                                                                       new PropertyMetadata(true));

        /// <summary>
        /// False by default, so moves caused by the panel's own size change are recorded but not
        /// animated.
        /// </summary>
        public static readonly DependencyProperty ShouldAnimateOnPanelResizeProperty =
            DependencyProperty.Register("ShouldAnimateOnPanelResize",
                                        typeof(bool),
                                        typeof(PanelAnimator),
                                        new PropertyMetadata(false));

        /// <summary>
        /// Master switch; positions are still recorded while it is false, so turning it back on
        /// does not animate from stale positions.
        /// </summary>
        public static readonly DependencyProperty ShouldAnimateProperty = DependencyProperty.Register("ShouldAnimate",
                                                                                                      typeof(bool),
                                                                                                      typeof(PanelAnimator),
                                                                                                      new PropertyMetadata(true));

        /// <summary>
        /// Per-child layout offset remembered from the previous pass, stored with the render
        /// transform removed; a child without a local value has never been measured and is not
        /// animated on that pass.
        /// </summary>
        static readonly DependencyProperty SavedLocationProperty = DependencyProperty.RegisterAttached("SavedLocation",
                                                                                                          typeof(Point),
                                                                                                          typeof(PanelAnimator));

        /// <summary>
        /// Per-child opt-out that defaults to true; only a value set locally to false on the child
        /// is honoured, because the check reads the local value rather than the effective one.
        /// </summary>
        public static readonly DependencyProperty ShouldAnimateObjectLocationProperty =
            DependencyProperty.RegisterAttached("ShouldAnimateObjectLocation",
                                                typeof(bool),
                                                typeof(PanelAnimator),
                                                new FrameworkPropertyMetadata(true));
        
        public PanelAnimator()
        {
        }

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.LayoutUpdated += AttachedElementLayoutUpdated;
            _attachedElement.SizeChanged += AttachedElementSizeChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            _attachedElement.LayoutUpdated -= AttachedElementLayoutUpdated;
        }

        private void AttachedElementSizeChanged(object sender,
                                                SizeChangedEventArgs e)
        {
            _panelResizing = true;
        }

        /// <summary>
        /// LayoutUpdated is raised for layout passes anywhere in the element tree, so every child
        /// is re-measured each time; children that did not move just have their offset stored
        /// again.
        /// </summary>
        private void AttachedElementLayoutUpdated(object sender,
                                                  EventArgs e)
        {
            foreach(UIElement item in _attachedElement.Children)
            {
                Point currentLocation;
                // Offset of the child's top-left corner in panel coordinates, which includes the
                // child's RenderTransform. A failed transform abandons the whole pass, leaving
                // later children unrecorded and the resize flag set.
                if(!item.TransformToAncestor(_attachedElement).TryTransform(new Point(0, 0), out currentLocation))
                {
                    // The object got another layout update before it was done properly
                    return;
                }
                // A resize blocks animation only when the panel has not asked to animate on
                // resize.
                var resizing = _panelResizing && !ShouldAnimateOnPanelResize;

                if(ShouldAnimate && !resizing)
                {
                    // Account for existing transform
                    if(item.RenderTransform != null && item.RenderTransform.Inverse != null)
                    {
                        // Applying the inverse of the current render transform turns the drawn
                        // offset back into the layout offset; for example, a child at layout x 40
                        // that is currently translated by 30 reports 70 and is corrected to 40.
                        if(!item.RenderTransform.Inverse.TryTransform(currentLocation, out currentLocation))
                        {
                            // The object got another layout update before it was done properly
                            return;
                        }
                    }

                    var savedLocation = (Point)item.GetValue(SavedLocationProperty);
                    var hasSavedLocation = true;
                    if(item.ReadLocalValue(SavedLocationProperty) == DependencyProperty.UnsetValue)
                    {
                        // This object was just loaded, no valid saved location
                        hasSavedLocation = false;
                    }
                    if(item.ReadLocalValue(ShouldAnimateObjectLocationProperty) != DependencyProperty.UnsetValue
                        && (bool)item.ReadLocalValue(ShouldAnimateObjectLocationProperty) == false)
                    {
                        // This object is unwilling to be animated
                        hasSavedLocation = false;
                    }

                    if(hasSavedLocation)
                    {
                        // Account for existing transform
                        if(item.RenderTransform != null)
                        {
                            // Pushing the old layout offset through the current render transform
                            // gives where the child is actually drawn now, so an interrupted
                            // animation restarts from the child's current visual spot.
                            if(!item.RenderTransform.TryTransform(savedLocation, out savedLocation))
                            {
                                // The object got another layout update before it was done properly
                                return;
                            }
                        }

                        // Example: a visual start of (100, 20) and a new layout offset of (40, 20)
                        // give an X animation from 60 to 0 and a Y animation from 0 to 0, so the
                        // child seems to stay put and then slides left by 60. The new
                        // TranslateTransform replaces whatever RenderTransform the child had.
                        if(!AreReallyClose(savedLocation, currentLocation))
                        {
                            // Put a translate transform onto the object
                            item.RenderTransform = new TranslateTransform();

                            // Animate it from where it came
                            if(ShouldAnimateX)
                            {
                                item.RenderTransform.BeginAnimation(TranslateTransform.XProperty,
                                                                    MakeAnimation(savedLocation.X - currentLocation.X));
                            }

                            if(ShouldAnimateY)
                            {
                                item.RenderTransform.BeginAnimation(TranslateTransform.YProperty,
                                                                    MakeAnimation(savedLocation.Y - currentLocation.Y));
                            }
                        }
                    }
                }
                // Stored for every child on every iteration that completes, animated or not, so
                // the next pass compares against this pass's layout offset.
                item.SetValue(SavedLocationProperty, currentLocation);
            }
            _panelResizing = false;
        }

        /// <summary>
        /// Points count as equal when both axes differ by less than 0.001, so rounding noise such
        /// as 10.0005 against 10 starts no animation.
        /// </summary>
        private static bool AreReallyClose(Point p1,
                                           Point p2)
        {
            return (Math.Abs(p1.X - p2.X) < .001 &&
                    Math.Abs(p1.Y - p2.Y) < .001);
        }

        /// <summary>
        /// Builds an animation from the given offset down to 0 using the Equation and Duration in
        /// effect now, so changing them later affects only animations started afterwards.
        /// </summary>
        private PennerDoubleAnimation MakeAnimation(double start)
        {
            return new PennerDoubleAnimation(_equation, start, 0, _duration);
        }

        public bool ShouldAnimateX
        {
            get { return (bool)GetValue(ShouldAnimateXProperty); }
            set { SetValue(ShouldAnimateXProperty, value); }
        }

        public bool ShouldAnimateY
        {
            get { return (bool)GetValue(ShouldAnimateYProperty); }
            set { SetValue(ShouldAnimateYProperty, value); }
        }

        public bool ShouldAnimateOnPanelResize
        {
            get { return (bool)GetValue(ShouldAnimateOnPanelResizeProperty); }
            set { SetValue(ShouldAnimateOnPanelResizeProperty, value); }
        }

        public bool ShouldAnimate
        {
            get { return (bool)GetValue(ShouldAnimateProperty); }
            set { SetValue(ShouldAnimateProperty, value); }
        }

        /// <summary>
        /// Defaults to 300 ms and is replaced through the write-only Duration property.
        /// </summary>
        Duration _duration = new Duration(TimeSpan.FromSeconds(.300));

        public static bool GetShouldAnimateObjectLocation(DependencyObject d)
        {
            return (bool)d.GetValue(ShouldAnimateObjectLocationProperty);
        }

        public static void SetShouldAnimateObjectLocation(DependencyObject d,
                                                          bool value)
        {
            d.SetValue(ShouldAnimateObjectLocationProperty, value);
        }

        /// <summary>
        /// The value is in seconds; for example, 0.5 gives a 500 ms animation.
        /// </summary>
        public double Duration
        {
            set { _duration = TimeSpan.FromSeconds(value); }
        }

        /// <summary>
        /// Defaults to ExpoEaseOut and is replaced through the write-only Equation property.
        /// </summary>
        PennerDoubleAnimation.Equations _equation = PennerDoubleAnimation.Equations.ExpoEaseOut;

        public PennerDoubleAnimation.Equations Equation
        {
            set { _equation = value; }
        }
    }
}
