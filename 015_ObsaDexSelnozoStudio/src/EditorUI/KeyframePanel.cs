/*
 * Positions keyframe children on a timeline so that each one ends at its KeyframeTime offset (time
 * multiplied by PixelsPerFrame) and extends leftward by its LeadInDuration, also scaled by
 * PixelsPerFrame. Measure sizes each child from its lead-in, and arrange then reads the resulting
 * DesiredSize.Width to place it, so arrange depends on measure having run with current values.
 * Children flagged DrawnOnTop are raised above the others, and subclasses reuse the offset helper
 * with their own layouts.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObsaDex.SelnozoStudio.EditorUI
{
	public class KeyframePanel : Panel
	{
		public static readonly DependencyProperty PixelsPerFrameProperty =
			DependencyProperty.Register("PixelsPerFrame", typeof(double), typeof(KeyframePanel),
			new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
		
		/// <summary>
		/// KeyframeTime is a frame count stored as a double, so fractional frames map to fractional
		/// pixels. It is not clamped, so a negative time lands left of the panel and is clipped.
		/// </summary>
		public static readonly DependencyProperty KeyframeTimeProperty =
			DependencyProperty.RegisterAttached("KeyframeTime", typeof(double), typeof(KeyframePanel),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>
		/// DrawnOnTop only changes stacking during arrange, so it requests a new arrange rather
		/// than a new measure.
		/// </summary>
		public static readonly DependencyProperty DrawnOnTopProperty =
			DependencyProperty.RegisterAttached("DrawnOnTop", typeof(bool), typeof(KeyframePanel),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentArrange));

		public static readonly DependencyProperty LeadInDurationProperty =
			DependencyProperty.RegisterAttached("LeadInDuration", typeof(double), typeof(KeyframePanel),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		public double ClipHeightPadding { get; set; }

		public double PixelsPerFrame
		{
			get { return (double)GetValue(PixelsPerFrameProperty); }
			set { SetValue(PixelsPerFrameProperty, value); }
		}

		public static void SetKeyframeTime(DependencyObject dependencyObject, double value)
		{
			dependencyObject.SetValue(KeyframeTimeProperty, value);
		}

        public static void SetDrawnOnTop(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(DrawnOnTopProperty, value);
        }

        protected static bool GetDrawnOnTop(DependencyObject element)
        {
            return (bool)element.GetValue(DrawnOnTopProperty);
        }

		public static void SetLeadInDuration(DependencyObject dependencyObject, double value)
		{
			dependencyObject.SetValue(LeadInDurationProperty, value);
		}

		protected double GetKeyframeTimePixelOffset(DependencyObject element)
		{
			double time = (double)element.GetValue(KeyframeTimeProperty);

			return time * PixelsPerFrame;
		}

		protected double GetLeadInPixelWidth(DependencyObject element)
		{
			double time = (double)element.GetValue(LeadInDurationProperty);

			return time * PixelsPerFrame;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size size = double.IsInfinity(availableSize.Width) ? new Size(0, 0) : new Size(availableSize.Width, 0);

			foreach (UIElement childElement in Children)
			{
				// A child's measured width is its lead-in span, raised to at least its MinWidth.
				// Its height is unconstrained, and the panel takes the tallest child's height.
				double width = GetLeadInPixelWidth(childElement);

				var frameworkElement = childElement as FrameworkElement;
				if (frameworkElement != null)
				{
					width = Math.Max(width, frameworkElement.MinWidth);
				}

				childElement.Measure(new Size(width, double.PositiveInfinity));
                size.Height = Math.Max(size.Height, childElement.DesiredSize.Height);
			}

			return size;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
            foreach (UIElement childElement in Children)
            {
				double x = GetKeyframeTimePixelOffset(childElement);
				double width = childElement.DesiredSize.Width;
				// With PixelsPerFrame 2, KeyframeTime 50 and LeadInDuration 10, the child is 20
				// pixels wide and spans x 80 to 100, with its right edge on the keyframe.
				childElement.Arrange(new Rect(x - width, 0, width, finalSize.Height));

                // ZIndex is reset on every arrange, so a value set on a child directly is
                // overwritten with 1 or 0.
                Panel.SetZIndex(childElement, GetDrawnOnTop(childElement) ? 1 : 0);
			}

			// The clip trims horizontal overflow, such as lead-ins extending before x 0, while
			// allowing ClipHeightPadding of vertical overflow on each side.
			Clip = new RectangleGeometry(new Rect(0.0, -ClipHeightPadding, finalSize.Width, finalSize.Height + (ClipHeightPadding * 2)));

			return finalSize;
		}
	}
}
