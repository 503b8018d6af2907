using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Identity.Product.UI.AttachedBehaviors
{
    /// <summary>
    /// Moves the end point of a counter-clockwise circular ArcSegment so that the arc covers
    /// Position/UpperLimit of a full turn, starting at the bottom of the circle.
    /// </summary>
    internal class TrialProgressIndicatorBehavior : Behavior<ArcSegment>
    {
        public static readonly DependencyProperty StartPtProperty = DependencyProperty.Register(
            "StartPt",
            typeof(Point),
            typeof(TrialProgressIndicatorBehavior),
            new PropertyMetadata(new Point(0,0)));

        /// <summary>
        /// -1 means not yet bound, and no arc is computed until both values are set.
        /// </summary>
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            "Position",
            typeof(int),
            typeof(TrialProgressIndicatorBehavior),
            new PropertyMetadata(-1, OnParameterChanged));

        public static readonly DependencyProperty UpperLimitProperty = DependencyProperty.Register(
            "UpperLimit",
            typeof(int),
            typeof(TrialProgressIndicatorBehavior),
            new PropertyMetadata(-1, OnParameterChanged));

        public Point StartPt
        {
            get { return (Point)GetValue(StartPtProperty); }
            set { SetValue(StartPtProperty, value); }
        }

        public int Position
        {
            get { return (int)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public int UpperLimit
        {
            get { return (int)GetValue(UpperLimitProperty); }
            set { SetValue(UpperLimitProperty, value); }
        }

        private static void OnParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as TrialProgressIndicatorBehavior;
            if (behavior != null)
            {
                behavior.ComputeArcEndPoint();
            }
        }

        private void ComputeArcEndPoint()
        {
            // Invalid when true.
            if (Position == -1 || UpperLimit == -1) { return; }

            // AssociatedObject will be null in Design Mode
            if (AssociatedObject == null || DesignerProperties.GetIsInDesignMode(this)) { return; }

            // Setting Point=StartPt will result in a zero-length segment.  The
            //    zero-length result indicates that no progress should be displayed.
            if (Position == 0)
            {
                AssociatedObject.Point = StartPt;
                AssociatedObject.IsLargeArc = false;
                return;
            }

            // If Point=StartPt results in a zero-length segment, the zero-length 
            //    result causes the segment path to really mess up the graphics in 
            //    a full-progress situation.  Set the Point to slightly larger 
            //    than the Start to avoid this bug.
            if (Position == UpperLimit)
            {
                // A full circle needs the large arc, or the 0.05 offset draws a tiny arc.
                AssociatedObject.Point = new Point(StartPt.X + 0.05, StartPt.Y);
                AssociatedObject.IsLargeArc = true;
                return;
            }

            // Throws exceptions on bad properties
            ValidateProperties();

            // Use Size because we've already validated it.  Shorter, too.
            double r = AssociatedObject.Size.Width;

            // The fraction of 360 degrees that defines the arc.
            double fraction = (360.0 * Position) / UpperLimit;
            // For example, Position 3 of UpperLimit 4 gives 270 degrees, which needs the large-arc
            // flag.
            AssociatedObject.IsLargeArc = (fraction > 180);

            //--------------------------------------------------------
            // Compute the Cartesian location of the end of the arc.

            // The center of the circle lies one radius from the Start.
            var center = StartPt; center.Y += r;

            // Measure the offset from the Positive-Y axis, not Positive-X.
            //    It makes the position argument make more sense because the
            //    Start is at 6pm.  If we didn't do this, a position arg
            //    equal to the midpoint value (UpperLimit / 2) would result
            //    in a PathSegment ending at the Start, yielding nonsense.
            var offsetFromPositiveY = 90 + fraction;
            // Continuing the example, 90 + 270 = 360 degrees puts the end one radius right of the
            // centre. With r = 10 and the start at (0,0), the centre is (0,10) and the end is
            // (10,10).
            var offsetRadians = (offsetFromPositiveY * Math.PI) / 180.0;

            // Now express that position in parametric coordinates x=f(offsetRadians)... 
            double xCos = center.X + System.Math.Cos(offsetRadians) * r;
            double ySin = center.Y - System.Math.Sin(offsetRadians) * r;

            // Put it in the PathSegment.Point dependency property.
            AssociatedObject.Point = new Point(xCos, ySin);
        }

        private void ValidateProperties()
        {
            // The range check runs only after the 0 and full cases have returned, so those cases
            // are never validated.
            if (UpperLimit < 1 || 0 > Position || Position > UpperLimit)
            {
                throw new System.InvalidOperationException(string.Format(
                    "Invalid dependency properties: Position={0}, UpperLimit={1}",
                    Position, UpperLimit));
            }

            var desired = AssociatedObject.Size;
            if (!Same(desired.Width, AssociatedObject.Size.Height))
            {
                throw new System.InvalidOperationException(
                    "ArcSegment.Size must be equal WxH");
            }

            // The Start is at 6pm.  The SweepDirection decides whether the 
            //    calculation of the arc endpoint must upscale or downscale
            //    the X or Y value of the Start point at 6pm.
            if (AssociatedObject.SweepDirection == SweepDirection.Clockwise)
            {
                throw new System.InvalidOperationException(
                    "Expecting a counter-clockwise SweepDirection");
            }
        }

        /// <summary>
        /// Two sizes count as equal when they differ by less than 0.0001.
        /// </summary>
        private static bool Same(double a, double b)
        {
            // -- precision benchmark: the PathGeometry loses precision at about the 
            //    ten-thousandths digit, so anything lower is fine for our purpose.
            return Math.Abs(a - b) < 0.0001;
        }
    }
}
