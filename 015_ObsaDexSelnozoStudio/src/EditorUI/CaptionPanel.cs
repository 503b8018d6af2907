/*
 * Places caption children side by side on a timeline. Each child's CaptionTime frame, multiplied
 * by PixelsPerFrame, gives its left edge, and the next caption's left edge, or the panel's width
 * for the last one, bounds its width. Measure and arrange both sort the non-null children by
 * CaptionTime and run the same span calculation, so each caption fills the gap up to the following
 * one. Changing PixelsPerFrame or a child's CaptionTime triggers a new measure of the panel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObsaDex.SelnozoStudio.EditorUI
{
	public class CaptionPanel : Panel
	{
		public static readonly DependencyProperty PixelsPerFrameProperty = DependencyProperty.Register("PixelsPerFrame", typeof(double), typeof(CaptionPanel),
						new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty CaptionTimeProperty = DependencyProperty.RegisterAttached("CaptionTime", typeof(long), typeof(CaptionPanel),
						new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		public double ClipHeightPadding { get; set; }

		public double PixelsPerFrame
		{
			get { return (double)GetValue(PixelsPerFrameProperty); }
			set { SetValue(PixelsPerFrameProperty, value); }
		}

		public static void SetCaptionTime(DependencyObject dependencyObject, long value)
		{
			dependencyObject.SetValue(CaptionTimeProperty, value);
		}

		protected static long GetCaptionTime(DependencyObject element)
		{
			return (long)element.GetValue(CaptionTimeProperty);
		}

		protected double GetCaptionTimePixelOffset(DependencyObject element)
		{
			long time = GetCaptionTime(element);
			// Negative times are pinned to frame 0, so such captions start at the left edge.
			time = Math.Max(0, time);
			return time * PixelsPerFrame;
		}

		/// <summary>
		/// Returns the pixel gap from this caption's start to the next caption's start, or to the
		/// available width when it is last. With PixelsPerFrame 3, times 4 and 10, and width 100,
		/// the widths are 18 and 70. Captions sharing a time get 0, as does one starting past the
		/// width.
		/// </summary>
		protected double GetCaptionPixelWidth(UIElement element, UIElement nextElement, Size availableSize)
		{
			double startX = GetCaptionTimePixelOffset(element);
			double nextX;
			if (nextElement == null)
			{
				nextX = availableSize.Width;
			}
			else
			{
				nextX = GetCaptionTimePixelOffset(nextElement);
			}
			
			double width = nextX - startX;

			return Math.Max(width, 0.0);
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			// The panel asks for the full available width, or none when that width is unbounded,
			// and grows its height to fit the tallest caption.
			Size size = double.IsInfinity(availableSize.Width) ? new Size(0, 0) : new Size(availableSize.Width, 0);

			// OrderBy is stable, so captions with equal times keep their Children order. The
			// earlier of them gets a zero-width span and is widened only by its MinWidth.
			var orderedChildren = Children.Cast<UIElement>().Where(element => element != null).OrderBy(GetCaptionTime).ToList();

			foreach (UIElement childElement in orderedChildren)
			{
				int index = orderedChildren.IndexOf(childElement);
				UIElement nextElement = (index + 1) < orderedChildren.Count ? orderedChildren[index + 1] : null;
				double width = GetCaptionPixelWidth(childElement, nextElement, availableSize);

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
			var orderedChildren = Children.Cast<UIElement>().Where(element => element != null).OrderBy(GetCaptionTime).ToList();

			foreach (UIElement childElement in orderedChildren)
			{
				double x = GetCaptionTimePixelOffset(childElement);
				int index = orderedChildren.IndexOf(childElement);
				UIElement nextElement = (index + 1) < orderedChildren.Count ? orderedChildren[index + 1] : null;
				double width = GetCaptionPixelWidth(childElement, nextElement, finalSize);

				// Arrange passes the raw span without the MinWidth adjustment used in measure, and
				// every caption takes the panel's full height.
				childElement.Arrange(new Rect(x, 0, width, finalSize.Height));
			}

			// The clip cuts children off at the panel's left and right edges but lets them extend
			// ClipHeightPadding above and below. A padding of 5 on a 40-pixel-high panel gives a
			// clip starting at y -5 with height 50.
			Clip = new RectangleGeometry(new Rect(0, -ClipHeightPadding, finalSize.Width, finalSize.Height + (ClipHeightPadding * 2)));

			return finalSize;
		}
	}
}
