using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.ExtensionMethods;

namespace ObsaDex.SelnozoStudio.EditorUI
{
	/// <remarks>
	/// To learn more about how virtualizing panels work, see:
	///  * MSDN: http://msdn.microsoft.com/en-us/library/ee789319.aspx
	/// </remarks>
	public class VirtualizingKeyframePanel : VirtualizingPanel
	{
		/// <summary>
		/// Lays out keyframe elements on a horizontal timeline. Each child's position comes from
		/// its attached KeyframeTime multiplied by PixelsPerFrame, so changing the zoom moves every
		/// child.
		/// </summary>
		public VirtualizingKeyframePanel()
		{
		}

		#region Dependency Properties

		/// <summary>
		/// The zoom factor. It is AffectsMeasure because the lead-in widths measured below are
		/// scaled by it.
		/// </summary>
		public static readonly DependencyProperty PixelsPerFrameProperty =
			DependencyProperty.Register("PixelsPerFrame", typeof (double), typeof (VirtualizingKeyframePanel),
				new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// AffectsParentMeasure makes a change to one child's time or lead-in lay out the whole
		/// panel again.
		/// </summary>
		public static readonly DependencyProperty KeyframeTimeProperty =
			DependencyProperty.RegisterAttached("KeyframeTime", typeof (double), typeof (VirtualizingKeyframePanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		public static readonly DependencyProperty LeadInDurationProperty =
			DependencyProperty.RegisterAttached("LeadInDuration", typeof (double), typeof (VirtualizingKeyframePanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		#endregion

		public double PixelsPerFrame
		{
			get { return (double) GetValue(PixelsPerFrameProperty); }
			set { SetValue(PixelsPerFrameProperty, value); }
		}

		public static void SetKeyframeTime(DependencyObject dependencyObject, double value)
		{
			dependencyObject.SetValue(KeyframeTimeProperty, value);
		}

		public static void SetLeadInDuration(DependencyObject dependencyObject, double value)
		{
			dependencyObject.SetValue(LeadInDurationProperty, value);
		}

		/// <summary>
		/// Frames to pixels. For example, time 30 at 2.0 pixels per frame gives an offset of 60.
		/// </summary>
		protected virtual double GetKeyframeTimePixelOffset(DependencyObject element)
		{
			var time = (double) element.GetValue(KeyframeTimeProperty);
			var offset = time*PixelsPerFrame;
			return offset;
		}

		protected double GetLeadInPixelWidth(DependencyObject element)
		{
			var leadInDuration = (double) element.GetValue(LeadInDurationProperty);
			return leadInDuration*PixelsPerFrame;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			// A measure pass must not return an infinite desired size, so unbounded width reports
			// zero width. Bounded width reports the full width.
			var inifiniteHorisontalMeasure = double.IsInfinity(availableSize.Width);
			var panelMeasure = inifiniteHorisontalMeasure
				? new Size(0, 0)
				: new Size(availableSize.Width, 0);

			// All the keyframes will be stategen below KeyframeElement
			// (the element that has the KeyframeTimeProperty and LeadingDurationProperty),
			// hence the panel assumes responsibility for making sure 
			// that there's a visible portion of each keyframe to make sure
			// that the user can interact with it in case it's the 
			// same time as the previous keyframe
			foreach (UIElement kf in Children)
			{
				// The smallest width a keyframe will be rendered in
				var elementMinimumWidth = GetLeadInPixelWidth(kf);
				var fkf = kf as FrameworkElement;
				if (fkf != null)
				{
					// MinWidth on the Keyframe will affect the minimum width.
					elementMinimumWidth = Math.Max(elementMinimumWidth, fkf.MinWidth);
				}

				// Width is limited to the larger of lead-in and MinWidth, and height is unlimited.
				kf.Measure(new Size(elementMinimumWidth, Double.PositiveInfinity));

				// VerticalAlignment is respected by the layouting logic while
				// horizontal alignment is not, because that would basically 
				// prevent virtualization since elements could overlap in 
				// unpredictable ways. However, we give the Height
				// as properly we allow the keyframes to respect
				// the going out of band in the horizontal direction
				panelMeasure.Height = Math.Max(panelMeasure.Height, kf.DesiredSize.Height);
			}

			return panelMeasure;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (UIElement kf in Children)
			{
				var startOffset = GetKeyframeTimePixelOffset(kf);
				var elementWidth = kf.DesiredSize.Width;
				// The element ends at its keyframe time, so the lead-in sits to the left of it. An
				// offset of 60 and width 10 spans 50 to 60.
				kf.Arrange(new Rect(startOffset - elementWidth, 0, elementWidth, finalSize.Height));
			}

			// The clip is rebuilt on every arrange so it follows the final size. It extends
			// ClipHeightPadding above and below the panel.
			Clip = new RectangleGeometry(
				new Rect(0, -ClipHeightPadding, finalSize.Width, finalSize.Height + ClipHeightPadding*2));

			return finalSize;
		}

		#region Clipping

		/// <summary>
		/// Set a positive amount of height padding to extend the clip area upwards.
		/// This will ensure that any controls that appear above the top of the
		/// panel (e.g. keyframe thumbs) will not be clipped.
		/// </summary>
		public double ClipHeightPadding { get; set; }

		#endregion
	}
}
