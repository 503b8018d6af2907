using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.EditorUI
{
	/// <summary>
	/// GroupThumbnailPanel is a panel that takes up to three media children, stacks them
	/// and arranges them within the panel.
	/// </summary>
	public class GroupThumbnailPanel : Panel
	{
		/// <summary>
		/// AffectsMeasure makes a padding change rerun MeasureOverride, because the padding is part
		/// of the size the panel asks for.
		/// </summary>
		public static readonly DependencyProperty ThumbnailPaddingProperty =
			DependencyProperty.Register("ThumbnailPadding", typeof(double), typeof(GroupThumbnailPanel),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty PanelPaddingProperty =
			DependencyProperty.Register("PanelPadding", typeof(Thickness), typeof(GroupThumbnailPanel),
			new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Attached to children. AffectsParentMeasure means setting it on a child remeasures this
		/// panel.
		/// </summary>
		public static readonly DependencyProperty MediaThumbnailProperty =
			DependencyProperty.RegisterAttached("MediaThumbnail", typeof(BitmapSource), typeof(GroupThumbnailPanel),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		// Every panel has two parts, measuring and arranging.  First you measure all your children,
		// then you try to fit them into the available size.
		protected override Size MeasureOverride(Size availableSize)
		{
			// Check to see if the available size is finite.  If it's not, set the size to 0,0
			// because infinity is BAD.
			availableSize = double.IsInfinity(availableSize.Height) ? new Size(0, 0) : new Size(availableSize.Width, availableSize.Height);

			// First we ask all of our children what size they'd like to be.
			foreach (FrameworkElement child in MediaChildren)
			{
				// The unconstrained pass gives each child its natural size. MaxHeightOfFirstChild
				// and AspectRatioOfFirstChild read that size before the shared thumbnail size is
				// known.
				child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			}

			var totalThumbnailPadding = TotalThumbnailPadding();
			// Example: height 100, three children, ThumbnailPadding 5, PanelPadding top and bottom
			// 4 gives 100 - 10 - 8 = 82. The result is clamped at 0 when padding exceeds the
			// space, and an infinite height has already become 0 above.
			var heightToFitIn = Math.Max(availableSize.Height - totalThumbnailPadding - PanelPadding.Bottom - PanelPadding.Top, 0);
			var maxHeight = MaxHeightOfFirstChild();
			var aspectRatio = AspectRatioOfFirstChild();

			// Then we determine what size we should all be based on what the kids asked for
			Size thumbnailSize = SizeOfElement(heightToFitIn, aspectRatio, maxHeight);

			// Then we make sure ALL our children are that size.
			foreach (FrameworkElement child in MediaChildren)
			{
				// The second pass constrains every child to the one shared size, so the stacked
				// thumbnails match.
				child.Measure(thumbnailSize);
			}

			// Then we tell everyone what size we want to be.
			return new Size(thumbnailSize.Width + totalThumbnailPadding + PanelPadding.Left + PanelPadding.Right,
							thumbnailSize.Height + totalThumbnailPadding + PanelPadding.Top + PanelPadding.Bottom);
		}

		// This is the second phase of layout.  The arrange phase renders everything to the screen,
		// with the appropriate sizes (based on the measurement we did earlier).
		protected override Size ArrangeOverride(Size finalSize)
		{
			// We're just going to recalculate instead of storing these values, at least for now,
			// because people will be measuring this stuff themselves and they'll ask us what
			// values we used and frankly I don't know the answer to that question.  The overhead is
			// certainly going to increase, but for now I'm not even going to worry about so it's 
			// certainly not worth it to make them an instance variable.
			double totalThumbnailPadding = TotalThumbnailPadding();
			double heightToFitIn = Math.Max(finalSize.Height - totalThumbnailPadding - PanelPadding.Bottom - PanelPadding.Top, 0);
			double maxHeight = MaxHeightOfFirstChild();

			Size thumbnailSize = SizeOfElement(heightToFitIn, AspectRatioOfFirstChild(), maxHeight);
			double offset = thumbnailSize.Height + totalThumbnailPadding;
			double left = 0;
			// This centres the stack vertically. With 82-high thumbnails, 10 of padding and 100
			// available, top is (100 - 92) / 2 = 4.
			double top = Math.Max(finalSize.Height - offset, 0) / 2;

			// This little hack give us something we can enumerate twice
			List<FrameworkElement> mediaChildren = MediaChildren.ToList();
			// And enumerate it twice.
			foreach (FrameworkElement child in mediaChildren)
			{
				var finalRect = new Rect(new Point(left, top), thumbnailSize);
				child.Arrange(finalRect);

				// Get things ready for the next go-round
				left += ThumbnailPadding;
				// Each later child sits one ThumbnailPadding right of and below the previous one.
				// It also gets a higher ZIndex, so the first child in MediaChildren is at the
				// back.
				top += ThumbnailPadding;

				// This z-index thing is SO important.  The MSDN docs say you don't need it if you're only setting static
				// z-indices, but I assure you that you do, or you end up with lots of almost-ways hiding underneath
				// each other
				SetZIndex(child, mediaChildren.IndexOf(child));
			}

			// The panel keeps the whole final size, not just the size of the stack.
			return finalSize;
		}

		/// <summary>
		/// Clips to the layout slot, so offset thumbnails never draw outside it.
		/// </summary>
		protected override Geometry GetLayoutClip(Size layoutSlotSize)
		{
			return new RectangleGeometry(new Rect(0, 0, layoutSlotSize.Width, layoutSlotSize.Height));
		}

		public double ThumbnailPadding
		{
			get { return (double)GetValue(ThumbnailPaddingProperty); }
			set { SetValue(ThumbnailPaddingProperty, value); }
		}

		public Thickness PanelPadding
		{
			get { return (Thickness)GetValue(PanelPaddingProperty); }
			set { SetValue(PanelPaddingProperty, value); }
		}

		public static BitmapSource GetMediaThumbnail(DependencyObject d)
		{
			return (BitmapSource)d.GetValue(MediaThumbnailProperty);
		}
		public static void SetMediaThumbnail(DependencyObject d, BitmapSource value)
		{
			d.SetValue(MediaThumbnailProperty, value);
		}

		/// <summary>
		/// Returns children with a DataContext of a MediaViewModel.  The ordering is important
		/// as this is what determines how children are stacked.  Three criterion are sorted by in
		/// order of most importance to least.
		/// 
		/// Closer to the top is better
		/// * Audio + Camrec, Camrec, Audio + Camvid, Camvid, Image, Callout, Audio
		/// Earlier start times are better
		/// </summary>
		private IEnumerable<FrameworkElement> MediaChildren
		{
			get
			{
				// This query is rebuilt and re-sorted on every access. Children whose DataContext
				// is not a MediaViewModel are never measured or arranged by this panel.
				var items = from FrameworkElement element in Children
							where element != null && element.DataContext is MediaViewModel
							select element;

				var preferencesPassOne = new List<MediaTypes>
                {
                    MediaTypes.Audio | MediaTypes.Camrec,
                    MediaTypes.Camrec,
                    MediaTypes.Audio | MediaTypes.Video,
                    MediaTypes.Video,
                    MediaTypes.Image,
                    MediaTypes.Callout,
                    MediaTypes.Audio
                };

				// if there are more than three items, we only want the three of them that would be on top anyway
				IEnumerable<FrameworkElement> itemsToTake = from item in items
								  orderby preferencesPassOne.Reverse<MediaTypes>().ToList().IndexOf(((MediaViewModel)item.DataContext).MediaType) descending,
								  ((MediaViewModel)item.DataContext).StartTime
								  select item;
				// Pass one keeps the best three from the first list. Audio|Camrec comes first and
				// plain Audio last, and unlisted types go after all of them (IndexOf gives -1).
				// Ties go to the earlier StartTime. Reversing the list turns a lower index into a
				// higher sort key.
				itemsToTake = itemsToTake.Take(3);

				// Pass two reorders those three: Audio, Image, Audio|Video, Video, Audio|Camrec,
				// Camrec, Callout, with later StartTime first on ties. This order sets each
				// child's position and ZIndex.
				var preferencesPassTwo = new List<MediaTypes>
                {
                    MediaTypes.Audio,
                    MediaTypes.Image,
                    MediaTypes.Audio | MediaTypes.Video,
                    MediaTypes.Video,
                    MediaTypes.Audio | MediaTypes.Camrec,
                    MediaTypes.Camrec,
                    MediaTypes.Callout
                };

				// now sort the children, with the one in front being first
				var sortedChildren = from item in itemsToTake
									 orderby preferencesPassTwo.Reverse<MediaTypes>().ToList().IndexOf(((MediaViewModel)item.DataContext).MediaType) descending,
									 ((MediaViewModel)item.DataContext).StartTime descending
									 select item;
				return sortedChildren;
			}
		}

		private double MaxHeightOfFirstChild()
		{
			// DesiredSize comes from the child's latest Measure. Inside MeasureOverride that is
			// the unconstrained pass.
			FrameworkElement firstChild = MediaChildren.FirstOrDefault();
			if (firstChild != null)
			{
				return firstChild.DesiredSize.Height;
			}
			return 0;
		}

		private double TotalThumbnailPadding()
		{
			// One gap lies between each pair of children. Three children with padding 5 give 10,
			// and zero or one child gives 0.
			return Math.Max((MediaChildren.Count() - 1), 0) * ThumbnailPadding;
		}

		private double AspectRatioOfFirstChild()
		{
			FrameworkElement firstChild = MediaChildren.FirstOrDefault();
			if (firstChild == null)
			{
				return 0;
			}

			// A 0/0 size gives NaN, which becomes 0 and makes every thumbnail zero wide.
			var aspectRatio = firstChild.DesiredSize.Width / firstChild.DesiredSize.Height;
			if (!double.IsNaN(aspectRatio))
			{
				return aspectRatio;
			}

			return 0;
		}

		private static Size SizeOfElement(double heightToFitIn, double finalAspectRatio, double maxHeight)
		{
			Size thumbnailSize = new Size();
			// The thumbnail is never taller than the first child's natural height or the space
			// left. Width follows its aspect ratio, e.g. 82 * (120 / 90) ≈ 109.3.
			thumbnailSize.Height = Math.Min(heightToFitIn, maxHeight);
			thumbnailSize.Width = thumbnailSize.Height * finalAspectRatio;
			return thumbnailSize;
		}
	}
}
