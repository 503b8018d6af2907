/*
 * Stacks track rows from the bottom up, giving each child the height in its TrackHeight attached
 * property. Measure sums those heights and takes the widest child plus end padding, floored by the
 * rightmost-object and scroll offsets. Arrange places the first child at the bottom, stretches
 * every row to at least the panel width, and gives earlier children higher z-indexes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ObsaDex.SelnozoStudio.EditorUI
{
	public class TrackPanel : Panel
	{
		public static readonly DependencyProperty PixelsAtEndOfTimelineProperty = DependencyProperty.Register(
				"PixelsAtEndOfTimeline",
				typeof(double),
				typeof(TrackPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty RightmostObjectPixelOffsetProperty = DependencyProperty.Register(
				"RightmostObjectPixelOffset",
				typeof(double),
				typeof(TrackPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty ScrollViewerPixelOffsetProperty = DependencyProperty.Register(
				"ScrollViewerPixelOffset",
				typeof(double),
				typeof(TrackPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
		
		public static readonly DependencyProperty TrackHeightProperty = DependencyProperty.RegisterAttached(
				"TrackHeight",
				typeof(double),
				typeof(TrackPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
		
		public TrackPanel()
			: base()
		{

		}

		public double PixelsAtEndOfTimeline
		{
			get
			{
				return (double)GetValue(PixelsAtEndOfTimelineProperty);
			}
			set
			{
				SetValue(PixelsAtEndOfTimelineProperty, value);
			}
		}

		public double RightmostObjectPixelOffset
		{
			get
			{
				return (double)GetValue(RightmostObjectPixelOffsetProperty);
			}
			set
			{
				SetValue(RightmostObjectPixelOffsetProperty, value);
			}
		}

		public double ScrollViewerPixelOffset
		{
			get
			{
				return (double)GetValue(ScrollViewerPixelOffsetProperty);
			}
			set
			{
				SetValue(ScrollViewerPixelOffsetProperty, value);
			}
		}

		public static void SetTrackHeight(DependencyObject dependencyObject, double value)
		{
			dependencyObject.SetValue(TrackHeightProperty, value);
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size desiredSize = new Size();

			foreach(UIElement element in Children.Cast<UIElement>().Where(element => element != null))
			{
				double height = (double)element.GetValue(TrackHeightProperty);
				// Each child gets the full available width but exactly its own track height.
				element.Measure(new Size(availableSize.Width, height));
				Size elementDesiredSize = element.DesiredSize;

				// The end padding is added to each child's width before the comparison.
				desiredSize.Width =
					Math.Max(
						desiredSize.Width,
						elementDesiredSize.Width + PixelsAtEndOfTimeline);
				desiredSize.Height += height;
			}
			desiredSize.Width = Math.Max(desiredSize.Width, RightmostObjectPixelOffset + PixelsAtEndOfTimeline);
            desiredSize.Width = Math.Max(desiredSize.Width, ScrollViewerPixelOffset);

			return desiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// The running rectangle starts at the bottom edge, and each child moves it up by the
			// child's own height.
			Rect regionToArrangeInto = new Rect(finalSize)
			{
				Y = finalSize.Height,
			};

			int z = Children.Count - 1;
			
			foreach(UIElement element in Children.Cast<UIElement>().Where(element => element != null))
			{
				double height = (double)element.GetValue(TrackHeightProperty);

				// Example: final height 100 with heights 40 then 60 puts the first child at 60 to
				// 100 and the second at 0 to 60.
				regionToArrangeInto.Y -= height;
				regionToArrangeInto.Height = height;
				// Rows span at least the arranged width, or wider if a child asked for more.
				regionToArrangeInto.Width = Math.Max(finalSize.Width, element.DesiredSize.Width);

				element.Arrange(regionToArrangeInto);
				// The first child gets Children.Count - 1, and each later child a lower z-index.
				SetZIndex(element, z--);
			}

			return finalSize;
		}
	}
}
