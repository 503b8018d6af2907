/*
 * Lays out audio keyframe children as consecutive spans on a timeline, reusing KeyframePanel's
 * time-to-pixel offset but replacing its layout. Each child is measured as wide as the gap from
 * its own offset to the next child's offset in Children order, or to the available width for the
 * last child. It is then arranged starting at its offset rather than ending there.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ObsaDex.SelnozoStudio.EditorUI
{
	public class AudioKeyframePanel : KeyframePanel
	{
		protected override Size MeasureOverride(Size availableSize)
		{
			Size size = availableSize;

			if (double.IsPositiveInfinity(availableSize.Height))
			{
				size.Height = 0;
			}

			// An infinite width cannot be returned as a desired size, so the panel then asks for none.
			if (double.IsPositiveInfinity(availableSize.Width))
			{
				size.Width = 0;
			}

			for (int i = 0; i < Children.Count; i++)
			{
				UIElement childElement = Children[i];
				int nextIndex = i + 1;
				// Spans assume Children are in time order. With PixelsPerFrame 2 and times 10 then
				// 25, the first child gets 50 - 20 = 30 pixels, while an earlier next time gives a
				// negative span that is clamped to 0.
				double nextKeyTime = availableSize.Width;
				if( nextIndex < Children.Count )
				{
					nextKeyTime = GetKeyframeTimePixelOffset(Children[nextIndex]);
				}
				double width = nextKeyTime - GetKeyframeTimePixelOffset(childElement);
				width = Math.Max(width, 0.0);

				var frameworkElement = childElement as FrameworkElement;
				if (frameworkElement != null)
				{
					width = Math.Max(width, frameworkElement.MinWidth);
				}
				childElement.Measure(new Size(width, availableSize.Height));

                size.Height = Math.Max(size.Height, childElement.DesiredSize.Height);
			}

			return size;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (UIElement childElement in Children)
			{
				double x = GetKeyframeTimePixelOffset(childElement);

				// Children keep their desired size here, so a MinWidth larger than the gap makes a
				// child overlap the next one.
				childElement.Arrange(new Rect(x, 0, childElement.DesiredSize.Width, childElement.DesiredSize.Height));
			}

			Clip = new RectangleGeometry(new Rect(0.0, -ClipHeightPadding, finalSize.Width, finalSize.Height + (ClipHeightPadding * 2)));

			return finalSize;
		}
	}
}
