/*
 * Draws a rectangle, optionally with rounded corners, whose stroke can be hidden edge by edge
 * while the fill still covers the whole shape. The base arrange pass calls GetConstraintRect,
 * reshapes the result for Stretch, then calls UpdatePaths. Here the rectangle is inset by half the
 * stroke thickness only on visible edges, so the side of a hidden edge reaches the layout bounds.
 * UpdatePaths builds the closed fill figure with GetPath, then cuts it into open edge and corner
 * figures and keeps those next to a visible edge. OnRender draws the fill geometry with no pen and
 * the cut geometry with no brush, so both geometries are rebuilt together before they are drawn.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls
{
    /// <summary>
    /// "Rectangle" System.Windows.Shapes.Shape.
    /// </summary>
    public class ActuatingEdgesSquaredRectangle : SquaredRectangle
    {
        /// <summary>
        /// Open stroke-only geometry rebuilt by UpdatePaths from the fill path; OnRender draws it
        /// with the pen, while SquaredRectangleGeometry supplies the fill.
        /// </summary>
        protected Geometry SquaredRectangleStrokeGeometry;

        /// <summary>
        /// ShowTopStroke Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ShowTopStrokeProperty =
            DependencyProperty.Register("ShowTopStroke",
                typeof(bool),
                typeof(ActuatingEdgesSquaredRectangle),
                new FrameworkPropertyMetadata((bool)true,
                        FrameworkPropertyMetadataOptions.AffectsRender
                        )
                );

        /// <summary>
        /// ShowRightStroke Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ShowRightStrokeProperty =
            DependencyProperty.Register("ShowRightStroke",
                typeof(bool),
                typeof(ActuatingEdgesSquaredRectangle),
                new FrameworkPropertyMetadata((bool)true,
                        FrameworkPropertyMetadataOptions.AffectsRender
                        )
                );

        /// <summary>
        /// ShowBottomStroke Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ShowBottomStrokeProperty =
            DependencyProperty.Register("ShowBottomStroke",
                typeof(bool),
                typeof(ActuatingEdgesSquaredRectangle),
                new FrameworkPropertyMetadata((bool)true,
                        FrameworkPropertyMetadataOptions.AffectsRender
                        )
                );

        /// <summary>
        /// ShowLeftStroke Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ShowLeftStrokeProperty =
            DependencyProperty.Register("ShowLeftStroke",
                typeof(bool),
                typeof(ActuatingEdgesSquaredRectangle),
                new FrameworkPropertyMetadata((bool)true,
                        FrameworkPropertyMetadataOptions.AffectsRender
                        )
                );

        public ActuatingEdgesSquaredRectangle()
        {
            // With Fill, the base arrange pass keeps the constraint rectangle as computed, because
            // it reshapes it only for None, Uniform and UniformToFill.
            Stretch = Stretch.Fill;
        }

        /// <summary>
        /// Each Show*Stroke flag defaults to true, so by default all four edges are stroked.
        /// </summary>
        public bool ShowTopStroke { 
            get { return (bool)GetValue(ShowTopStrokeProperty); } 
            set { SetValue(ShowTopStrokeProperty, value); } 
        }

        public bool ShowRightStroke {
            get { return (bool)GetValue(ShowRightStrokeProperty); }
            set { SetValue(ShowRightStrokeProperty, value); }
        }

        public bool ShowBottomStroke {
            get { return (bool)GetValue(ShowBottomStrokeProperty); }
            set { SetValue(ShowBottomStrokeProperty, value); }
        }

        public bool ShowLeftStroke {
            get { return (bool)GetValue(ShowLeftStrokeProperty); }
            set { SetValue(ShowLeftStrokeProperty, value); }
        }

        /// <summary>
        /// Rendering routine - initiates visual drawing
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The fill uses the whole closed figure, so the interior is painted right up to edges
            // whose stroke is hidden.
            drawingContext.DrawGeometry(Fill, null, SquaredRectangleGeometry);
            // No brush here: the stroke geometry is made of open figures, and only the pen is
            // applied to them.
            drawingContext.DrawGeometry(null, StrokePen, SquaredRectangleStrokeGeometry);
        }

        protected override Rect GetConstraintRect(Size finalSize)
        {
            var strokeThickness = GetStrokeThickness();
            double halfStrokeThickness = strokeThickness / 2;
            double x = halfStrokeThickness;
            double y = halfStrokeThickness;
            // Same inset as the base class. With thickness 4 and a final size of 100x50, this
            // starts as (2, 2, 96, 46).
            double width = Math.Max(0.0, finalSize.Width - strokeThickness);
            double height = Math.Max(0.0, finalSize.Height - strokeThickness);
            
            // if left stroke state hidden - update rect
            if (!ShowLeftStroke)
            {
                // A hidden left edge moves the rectangle to x=0 and gives back the half thickness
                // it no longer needs, giving (0, 2, 98, 46).
                x = 0;
                width += halfStrokeThickness;
            }

            // if above stroke state hidden - update rect
            if (!ShowTopStroke)
            {
                y = 0;
                height += halfStrokeThickness;
            }

            // if right stroke state hidden - update rect
            if (!ShowRightStroke)
            {
                // Only the width grows, because the right side moves outward. With both left and
                // right hidden, the width is the full 100.
                width += halfStrokeThickness;
            }

            // if bottom stroke state hidden - update rect
            if (!ShowBottomStroke)
            {
                height += halfStrokeThickness;
            }

            return new Rect(x, y, width, height);
        }

        protected override void UpdatePaths()
        {
            // The fill path is built first because the stroke path is cut out of its single
            // figure; both fields are replaced together so they stay in step.
            PathGeometry rectanglePath = GetPath();
            this.SquaredRectangleGeometry = rectanglePath;
            this.SquaredRectangleStrokeGeometry = GetStrokePathFromPath(rectanglePath);            
        }

        /// <summary>
        /// Returns where the segment before currentSegmentIndex ends, which is the point a figure
        /// beginning with that segment must start from.
        /// </summary>
        private static Point GetLastPointInFigure(PathFigure pathFigure, int currentSegmentIndex)
        {
            if (pathFigure.Segments.Count == 0)
            {
                // A figure without segments has no previous end point to return.
                throw new IndexOutOfRangeException();
            }

            if (currentSegmentIndex == 0)
            {
                // Index 0 has no previous segment, so the figure's own StartPoint is used.
                return pathFigure.StartPoint;
            }

            int nextPoint = currentSegmentIndex - 1;

            // Indices past the end wrap around: index Count+1 reads segment Count, which wraps to
            // segment 0.
            if (nextPoint >= pathFigure.Segments.Count)
            {
                nextPoint = nextPoint % pathFigure.Segments.Count;
            }
            else if (nextPoint < 0)
            {
                int absPoint = Math.Abs(nextPoint % pathFigure.Segments.Count);
                nextPoint = pathFigure.Segments.Count - absPoint;
            }

            PathSegment lastSegment = pathFigure.Segments[nextPoint];

            // Only line and Bezier segments are handled, which are the two types GetPath creates;
            // their end points are Point and Point3.
            if (lastSegment is LineSegment)
            {
                var ps = lastSegment as LineSegment;
                return ps.Point;
            }

            if (lastSegment is BezierSegment)
            {
                var bs = lastSegment as BezierSegment;
                return bs.Point3;
            }

            throw new Exception("Expected only line a bezier segments");
        }

        /// <summary>
        /// Splits the rectangle figure into separate edge and corner figures and keeps only
        /// those that belong to a visible stroke edge.
        /// </summary>
        /// <param name="pathGeometry"></param>
        private PathGeometry GetStrokePathFromPath(PathGeometry pathGeometry)
        {
            // Returned empty when there is no source figure, in which case nothing is stroked.
            PathGeometry retPathGeometry = new PathGeometry();

            if (pathGeometry != null && pathGeometry.Figures.Count > 0)
            {
                PathFigure figure = pathGeometry.Figures[0];
                var segments = figure.Segments;
                
                // Walks the source segments in the order GetPath added them: a corner curve when
                // rounded, then an edge, for the top-left, top, top-right, right, bottom-right and
                // bottom, then the bottom-left curve. The left edge is never a segment, because it
                // is the closing line of the closed figure.
                int curSegmentIndex = 0;

                // ShouldHaveSquaredCorners indicates if both radii are greater than zero, so the corners are rounded
                bool ShouldHaveSquaredCorners = RadiusX > 0 && RadiusY > 0;

                // Transform figure in to 8 figures
                var topLeftCornerFigure = new PathFigure { IsClosed = false };
                // Each figure is open, so stroking one piece does not also draw a line back to its
                // start.
                var topCornerFigure = new PathFigure { IsClosed = false };
                var topRightCornerFigure = new PathFigure { IsClosed = false };
                var rightCornerFigure = new PathFigure { IsClosed = false };
                var bottomRightCornerFigure = new PathFigure { IsClosed = false };
                var bottomCornerFigure = new PathFigure { IsClosed = false };
                var bottomLeftCornerFigure = new PathFigure { IsClosed = false };
                var leftCornerFigure = new PathFigure { IsClosed = false };

                // if top left corner is not squared then add it
                if (!SquareTopLeft)
                {
                    // A corner's Bezier is taken only when the corner is not squared and both
                    // radii are positive. Otherwise this figure stays empty and the index stays on
                    // the next edge.
                    if (ShouldHaveSquaredCorners)
                    {
                        topLeftCornerFigure.StartPoint = GetLastPointInFigure(figure, curSegmentIndex);
                        topLeftCornerFigure.Segments.Add(segments[curSegmentIndex]);
                        curSegmentIndex++;
                    }
                }

                // Each piece starts where the previous segment ended. For a fully rounded shape,
                // the top edge starts at (Left + rx, Top), the end of the top-left curve.
                topCornerFigure.StartPoint = GetLastPointInFigure(figure, curSegmentIndex);
                topCornerFigure.Segments.Add(segments[curSegmentIndex]);

                curSegmentIndex++;

                // if top right corner is not squared then add it
                if (!SquareTopRight)
                {
                    if (ShouldHaveSquaredCorners)
                    {
                        topRightCornerFigure.StartPoint = GetLastPointInFigure(figure, curSegmentIndex);
                        topRightCornerFigure.Segments.Add(segments[curSegmentIndex]);
                        curSegmentIndex++;
                    }
                }

                // With all corners rounded, indices 0 to 6 are consumed. With all corners square,
                // only 0 to 2 are consumed, for the top, right and bottom edges.
                rightCornerFigure.StartPoint = GetLastPointInFigure(figure, curSegmentIndex);
                rightCornerFigure.Segments.Add(segments[curSegmentIndex]);
                curSegmentIndex++;

                // if bottom right corner is not squared - then add it
                if (!SquareBottomRight)
                {
                    if (ShouldHaveSquaredCorners)
                    {
                        bottomRightCornerFigure.StartPoint = GetLastPointInFigure(figure, curSegmentIndex);
                        bottomRightCornerFigure.Segments.Add(segments[curSegmentIndex]);
                        curSegmentIndex++;
                    }
                }

                bottomCornerFigure.StartPoint = GetLastPointInFigure(figure, curSegmentIndex);
                bottomCornerFigure.Segments.Add(segments[curSegmentIndex]);
                curSegmentIndex++;

                //if bottom left corner is not squared - then add it
                if (!SquareBottomLeft)
                {
                    if (ShouldHaveSquaredCorners)
                    {
                        bottomLeftCornerFigure.StartPoint = GetLastPointInFigure(figure, curSegmentIndex);
                        bottomLeftCornerFigure.Segments.Add(segments[curSegmentIndex]);
                        curSegmentIndex++;
                    }
                }



                leftCornerFigure.StartPoint = GetLastPointInFigure(figure, curSegmentIndex);
                // The left edge is the implicit closing line of the source figure, so it is
                // rebuilt as an explicit line from the last segment's end back to the start point,
                // such as (Left, Bottom - ry) to (Left, Top + ry).
                leftCornerFigure.Segments.Add(new LineSegment(figure.StartPoint, true));

                // A corner is kept when either of its two edges is shown, so a visible edge keeps
                // both of its rounded ends even when the neighbouring edge is hidden.
                if (this.ShowLeftStroke || this.ShowTopStroke)
                {
                    retPathGeometry.Figures.Add(topLeftCornerFigure);
                }
                
                if (this.ShowTopStroke || this.ShowRightStroke)
                {
                    retPathGeometry.Figures.Add(topRightCornerFigure);    
                }
                
                if (this.ShowRightStroke || this.ShowBottomStroke)
                {
                    retPathGeometry.Figures.Add(bottomRightCornerFigure);
                }

                if (this.ShowBottomStroke || this.ShowLeftStroke)
                {
                    retPathGeometry.Figures.Add(bottomLeftCornerFigure);
                }
                
                // Edges are added after the corners and only when their own flag is set; a hidden
                // edge leaves a gap between the corners around it.
                if (this.ShowTopStroke)
                {
                    retPathGeometry.Figures.Add(topCornerFigure);
                }

                if (this.ShowRightStroke)
                {
                    retPathGeometry.Figures.Add(rightCornerFigure);
                }

                if (this.ShowBottomStroke)
                {
                    retPathGeometry.Figures.Add(bottomCornerFigure);
                }

                if (this.ShowLeftStroke)
                {
                    retPathGeometry.Figures.Add(leftCornerFigure);
                }
            }

            return retPathGeometry;
        }
    }
}
