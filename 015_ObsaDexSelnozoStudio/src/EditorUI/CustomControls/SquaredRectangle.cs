using System;
using System.Windows;
using System.Windows.Media;

namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls
{
    /// <summary>
    /// "Squared Rectangle" System.Windows.Shapes.Shape.
    /// </summary>
    public class SquaredRectangle : ShapeBase
    {
        /// <summary>
        /// Drawing area inside the stroke, recomputed on every arrange; GetPath reads it, so it
        /// must be set before UpdatePaths runs.
        /// </summary>
        protected Rect ConstraintRect;

        /// <summary>
        /// Stays null until the first arrange; DefiningGeometry falls back to Geometry.Empty for
        /// that case.
        /// </summary>
        protected Geometry SquaredRectangleGeometry;

        /// <summary>
        /// RadiusX Dependency Property.
        /// </summary>
        public static readonly DependencyProperty RadiusXProperty =
            DependencyProperty.Register("RadiusX",
                typeof(double),
                typeof(SquaredRectangle),
                new FrameworkPropertyMetadata((double)0.0,
                        FrameworkPropertyMetadataOptions.AffectsRender
                        )
                );

        /// <summary>
        /// RadiusY Dependency Property.
        /// </summary>
        public static readonly DependencyProperty RadiusYProperty =
            DependencyProperty.Register("RadiusY",
                typeof(double),
                typeof(SquaredRectangle),
                new FrameworkPropertyMetadata((double)0.0,
                        FrameworkPropertyMetadataOptions.AffectsRender
                        )
                );

        /// <summary>
        /// SquareTopLeft Dependency Property.
        /// </summary>
        public static readonly DependencyProperty SquareTopLeftProperty =
            DependencyProperty.Register("SquareTopLeft",
                typeof(bool),
                typeof(SquaredRectangle),
                new FrameworkPropertyMetadata((bool)false,
                        FrameworkPropertyMetadataOptions.AffectsRender
                        )
                );

        /// <summary>
        /// SquareTopRight Dependency Property.
        /// </summary>
        public static readonly DependencyProperty SquareTopRightProperty =
            DependencyProperty.Register("SquareTopRight",
                typeof(bool),
                typeof(SquaredRectangle),
                new FrameworkPropertyMetadata((bool)false,
                        FrameworkPropertyMetadataOptions.AffectsRender
                        )
                );

        /// <summary>
        /// SquareBottomLeft Dependency Property.
        /// </summary>
        public static readonly DependencyProperty SquareBottomLeftProperty =
            DependencyProperty.Register("SquareBottomLeft",
                typeof(bool),
                typeof(SquaredRectangle),
                new FrameworkPropertyMetadata((bool)false,
                        FrameworkPropertyMetadataOptions.AffectsRender
                        )
                );

        /// <summary>
        /// SquareBottomRight Dependency Property.
        /// </summary>
        public static readonly DependencyProperty SquareBottomRightProperty =
            DependencyProperty.Register("SquareBottomRight",
                typeof(bool),
                typeof(SquaredRectangle),
                new FrameworkPropertyMetadata((bool)false,
                        FrameworkPropertyMetadataOptions.AffectsRender
                        )
                );

        /// <summary>
        /// Fill is the default, so the rectangle takes the whole arranged slot unless a caller
        /// picks another Stretch.
        /// </summary>
        public SquaredRectangle()
        {
            Stretch = Stretch.Fill;
        }

        /// <summary>
        /// RadiusX Property
        /// A Double that specifies the amount to round corners on the x-axis:  0.0 is no rounding, and the default.
        /// </summary>
        public Double RadiusX
        {
            get { return (Double)GetValue(RadiusXProperty); }
            set { SetValue(RadiusXProperty, value); }
        }

        /// <summary>
        /// RadiusY Property
        /// A Double that specifies the amount to round corners on the y-axis:  0.0 is no rounding, and the default.
        /// </summary>
        public Double RadiusY
        {
            get { return (Double)GetValue(RadiusYProperty); }
            set { SetValue(RadiusYProperty, value); }
        }

        public bool SquareTopLeft
        {
            get { return (bool)GetValue(SquareTopLeftProperty); }
            set { SetValue(SquareTopLeftProperty, value); }
        }

        public bool SquareTopRight {
            get { return (bool)GetValue(SquareTopRightProperty); }
            set { SetValue(SquareTopRightProperty, value); }
        }

        public bool SquareBottomLeft
        {
            get { return (bool)GetValue(SquareBottomLeftProperty); }
            set { SetValue(SquareBottomLeftProperty, value); }
        }

        public bool SquareBottomRight
        {
            get { return (bool)GetValue(SquareBottomRightProperty); }
            set { SetValue(SquareBottomRightProperty, value); }
        }

        /// <summary>
        /// Calculates the desired size for the rounded rectangle.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            double halfStrokeThickness = GetStrokeThickness();
            // Only UniformToFill asks for the constraint; every other mode asks for a square the
            // size of the stroke thickness and relies on the arranged size.
            Size desiredSize = new Size(halfStrokeThickness, halfStrokeThickness);
            if (Stretch != Stretch.UniformToFill)
            {
                return desiredSize;
            }
            else
            {
                // An unbounded constraint cannot be returned as a desired size, so the small size
                // is used when both sides are infinite.
                if (Double.IsInfinity(constraint.Width) && Double.IsInfinity(constraint.Height))
                {
                    return desiredSize;
                }
                else
                {
                    // If only one side is infinite the finite side is used for both, giving a square.
                    if (Double.IsInfinity(constraint.Width))
                    {
                        return new Size(constraint.Height, constraint.Height);
                    }
                    if (Double.IsInfinity(constraint.Height))
                    {
                        return new Size(constraint.Width, constraint.Width);
                    }
                    return constraint;
                }
            }
        }

        /// <summary>
        /// Arranges the rectangle following Stretch settings
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The rect is inset by half the stroke on each side so a centred stroke stays inside
            // finalSize; for example, a 100x40 slot with a 4 stroke gives (2,2,96,36).
            this.ConstraintRect = this.GetConstraintRect(finalSize);

            // Depending on the Stretch setting, we modify the size of the rect.
            // If the Stretch is set to None then the ConstraintRect collapses to an empty rectangle.
            // If the Stretch is set to Uniform both sides take the smaller dimension.
            // If the Stretch is set to UniformToFill both sides take the larger dimension.
            // If the Stretch is set to Fill the ConstraintRect is kept as is.
            switch (Stretch)
            {
                // Stretch has no default branch here, so Fill keeps the inset rect unchanged.
                case Stretch.None:
                    {
                        // both width and Height is set to zero to have an empty path.
                        ConstraintRect.Width = ConstraintRect.Height = 0;
                        break;
                    }
                case Stretch.Uniform:
                    {
                        // With 96x36, Uniform gives a 36x36 square anchored at the top-left inset
                        // point, not centred.
                        if (ConstraintRect.Width <= ConstraintRect.Height)
                        {
                            ConstraintRect.Height = ConstraintRect.Width;
                        }
                        else
                        {
                            ConstraintRect.Width = ConstraintRect.Height;
                        }
                        break;
                    }
                case Stretch.UniformToFill:
                    {
                        // With 96x36, UniformToFill gives 96x96, which can go past finalSize; no
                        // clipping is applied here.
                        if (ConstraintRect.Width >= ConstraintRect.Height)
                        {
                            ConstraintRect.Height = ConstraintRect.Width;
                        }
                        else
                        {
                            ConstraintRect.Width = ConstraintRect.Height;
                        }
                        break;
                    }
            }

            // Geometry is rebuilt here rather than in OnRender, so any change that affects the
            // path must also trigger a new arrange.
            UpdatePaths();

            // The full slot is always reported, whatever size the stretched rect ends up.
            return finalSize;
        }

        /// <summary>
        /// Rendering routine - initiates visual drawing
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawGeometry(Fill, StrokePen, SquaredRectangleGeometry);
        }

        /// <summary>
        /// Base Geometry method override
        /// </summary>
        protected override Geometry DefiningGeometry { get { return SquaredRectangleGeometry ?? Geometry.Empty; } }

        /// <summary>
        /// Derived classes override this to change the inset, for example to stretch past hidden
        /// edges.
        /// </summary>
        protected virtual Rect GetConstraintRect(Size finalSize)
        {
            var strokeThickness = GetStrokeThickness();
            // A WPF stroke is centred on the path, so half of it falls outside the geometry.
            double halfStrokeThickness = strokeThickness/2;
            return new Rect(halfStrokeThickness, halfStrokeThickness, Math.Max(0.0, finalSize.Width - strokeThickness), Math.Max(0.0, finalSize.Height - strokeThickness));
        }

        /// <summary>
        /// Virtual so subclasses can build more geometry from the same path after the fill path is
        /// made.
        /// </summary>
        protected virtual void UpdatePaths(  )
        {
            PathGeometry rectanglePath = GetPath();
            this.SquaredRectangleGeometry = rectanglePath;
        }

        /// <summary>
        /// Segment order is fixed: optional top-left curve, top edge, optional top-right curve,
        /// right edge, and so on clockwise. The stroke splitter in the subclass walks the segments
        /// by index and depends on this order.
        /// </summary>
        protected PathGeometry GetPath()
        {
            // Create the path
            PathGeometry rectanglePath = new PathGeometry();
            PathFigure rectangleFigure = new PathFigure { IsClosed = true };

            // Calculate the maximum value of the radiusX/radiusY and make sure it is not greater than the available area.
            double squaredRadiusX = Math.Min(ConstraintRect.Width / 2, RadiusX);
            // Radii are clamped to half of each side so opposite curves never overlap; for
            // example, with RadiusY 30 on a 36-high rect the radius becomes 18.
            double squaredRadiusY = Math.Min(ConstraintRect.Height / 2, RadiusY);

            // If one radius is zero and the other is not, this branch still runs and the curves
            // are flat on one axis.
            if (RadiusX != 0 || RadiusY != 0)
            {
                //top left
                if (SquareTopLeft)
                {
                    // A square corner adds no segment; the start point itself is the corner.
                    rectangleFigure.StartPoint = ConstraintRect.TopLeft;
                }
                else
                {
                    // The first control point equals the start point, so the curve is a
                    // quadratic-like bend toward the corner; the same pattern repeats at every
                    // corner.
                    rectangleFigure.StartPoint = new Point(ConstraintRect.Left, ConstraintRect.Top + squaredRadiusY);
                    rectangleFigure.Segments.Add(new BezierSegment(
                        new Point(ConstraintRect.Left, ConstraintRect.Top + squaredRadiusY),
                        ConstraintRect.TopLeft,
                        new Point(ConstraintRect.Left + squaredRadiusX, ConstraintRect.Top), true));
                }

                //top right
                if (SquareTopRight)
                {
                    rectangleFigure.Segments.Add(new LineSegment(ConstraintRect.TopRight, true));
                }
                else
                {
                    rectangleFigure.Segments.Add(new LineSegment(new Point(ConstraintRect.Right - squaredRadiusX, ConstraintRect.Top), true));
                    rectangleFigure.Segments.Add(
                    new BezierSegment(new Point(ConstraintRect.Right - squaredRadiusX, ConstraintRect.Top),
                                      ConstraintRect.TopRight,
                                      new Point(ConstraintRect.Right, ConstraintRect.Top + squaredRadiusY), true));
                }

                // bottom right
                if (SquareBottomRight)
                {
                    rectangleFigure.Segments.Add(new LineSegment(ConstraintRect.BottomRight, true));
                }
                else
                {
                    rectangleFigure.Segments.Add(new LineSegment(new Point(ConstraintRect.Right, ConstraintRect.Bottom - squaredRadiusY), true));
                    rectangleFigure.Segments.Add(new BezierSegment(
                        new Point(ConstraintRect.Right, ConstraintRect.Bottom - squaredRadiusY),
                        ConstraintRect.BottomRight,
                        new Point(ConstraintRect.Right - squaredRadiusX, ConstraintRect.Bottom), true));
                }

                // bottom left
                if (SquareBottomLeft)
                {
                    // No segment closes back to the start point; IsClosed on the figure draws that
                    // final left edge.
                    rectangleFigure.Segments.Add(new LineSegment(ConstraintRect.BottomLeft, true));
                }
                else
                {
                    rectangleFigure.Segments.Add(new LineSegment(new Point(ConstraintRect.Left + squaredRadiusX, ConstraintRect.Bottom), true));
                    rectangleFigure.Segments.Add(new BezierSegment(
                        new Point(ConstraintRect.Left + squaredRadiusX, ConstraintRect.Bottom),
                        ConstraintRect.BottomLeft,
                        new Point(ConstraintRect.Left, ConstraintRect.Bottom - squaredRadiusY), true));
                }
            }
            else
            {
                // Unrounded case: exactly three line segments, with the closing fourth edge
                // implied.
                rectangleFigure.StartPoint = ConstraintRect.TopLeft;
                rectangleFigure.Segments.Add(new LineSegment(ConstraintRect.TopRight, true));
                rectangleFigure.Segments.Add(new LineSegment(ConstraintRect.BottomRight, true));
                rectangleFigure.Segments.Add(new LineSegment(ConstraintRect.BottomLeft, true));
            }

            rectanglePath.Figures.Add(rectangleFigure);

            return rectanglePath;
        }

    }
}
