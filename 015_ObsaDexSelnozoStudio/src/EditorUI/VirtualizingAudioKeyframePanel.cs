using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.ExtensionMethods;

namespace ObsaDex.SelnozoStudio.EditorUI
{
	/// <summary>
	/// Realizes containers only for the AudioLevelKeyframeViewModel items in the visible time
	/// range. Every other child is removed after each measure.
	/// </summary>
	public class VirtualizingAudioKeyframePanel : VirtualizingKeyframePanel
	{
		public VirtualizingAudioKeyframePanel()
		{
		}

		/// <summary>
		/// Visible time span, in the same units as KeyframeTime. Keyframes at or after it end the
		/// realized range.
		/// </summary>
		public static readonly DependencyProperty DurationOfPanelProperty =
			DependencyProperty.Register("DurationOfPanel", typeof (long), typeof (VirtualizingAudioKeyframePanel),
				new FrameworkPropertyMetadata(1L, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public long DurationOfPanel
		{
			get { return (long) GetValue(DurationOfPanelProperty); }
			set { SetValue(DurationOfPanelProperty, value); }
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size panelDesiredSize = availableSize;

			// An unbounded height starts at zero and grows to the tallest child.
			if (double.IsPositiveInfinity(availableSize.Height))
			{
				panelDesiredSize.Height = 0;
			}
			if (double.IsPositiveInfinity(availableSize.Width))
			{
				panelDesiredSize.Width = 0;
			}
			int firstVisibleItemIndex;
			int lastVisibleItemIndex;
			GetVisibleRange(out firstVisibleItemIndex, out lastVisibleItemIndex);

			UIElementCollection childItems = InternalChildren;
			IItemContainerGenerator itemGenerator = ItemContainerGenerator;

			// Get the generator position of the first visible data item
			GeneratorPosition startPos = itemGenerator.GeneratorPositionFromIndex(firstVisibleItemIndex);

			// Get index where we'd insert the child item.  This is necessary in certain situations
			// when we need to insert an item between pre-realized items.  
			int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;

			bool newlyRealized;

			// With allowStartAtRealizedItem true, containers that already exist come back with
			// newlyRealized false and stay where they are. Only new ones are inserted and
			// prepared.
			using (itemGenerator.StartAt(startPos, GeneratorDirection.Forward, true))
			{
				for (int itemIndex = firstVisibleItemIndex; itemIndex <= lastVisibleItemIndex; ++itemIndex, ++childIndex)
				{
					var child = itemGenerator.GenerateNext(out newlyRealized) as UIElement;
					if (child != null)
					{
						if (newlyRealized)
						{
							// Figure out if we need to insert the child at the end or somewhere in the middle
							if (childIndex >= childItems.Count)
							{
								AddInternalChild(child);
							}
							else
							{
								InsertInternalChild(childIndex, child);
							}
							// The container is prepared only after it has been added to
							// InternalChildren.
							itemGenerator.PrepareItemContainer(child);
						}
					}
				}
			}

			// Next, here's where we measure all of our realized children and figure out the size of our panel.
			foreach (UIElement child in Children)
			{
				// Each child stretches to the next child's keyframe, and the last one stretches to
				// the available width. Offsets 100 and 160 give a width of 60. This relies on
				// children being in time order. Out-of-order children give a negative width, which
				// is clamped to zero.
				var childIndex2 = Children.IndexOf(child) + 1;
				var t = availableSize.Width;
				if (childIndex2 < Children.Count)
				{
					t = GetKeyframeTimePixelOffset(Children[childIndex2]);
				}
				var childDesiredWidth = t - GetKeyframeTimePixelOffset(child);

				// All the keyframes will be stategen below KeyframeElement
				// (the element that has the KeyframeTimeProperty and LeadingDurationProperty),
				// hence the panel assumes responsibility for making sure 
				// that there's a visible portion of each keyframe to make sure
				// that the user can interact with it in case it's the 
				// same time as the previous keyframe
				childDesiredWidth = Math.Max(childDesiredWidth, 0);

				// MinWidth on the Keyframe will affect the minimum width.
				var fkf = child as FrameworkElement;
				if (fkf != null)
				{
					childDesiredWidth = Math.Max(childDesiredWidth, fkf.MinWidth);
				}

				// Children are measured with the available height, not an unbounded one.
				child.Measure(new Size(childDesiredWidth, availableSize.Height));

				// VerticalAlignment is respected by the layouting logic while
				// horizontal alignment is not, because that would basically 
				// prevent virtualization since elements could overlap in 
				// unpredictable ways. However, we give the Height
				// as properly we allow the keyframes to respect
				// the going out of band in the horizontal direction
				panelDesiredSize.Height = Math.Max(panelDesiredSize.Height, child.DesiredSize.Height);
			}

			// Here we remove all the children who are out of our current visible range.
			CleanUpItems(firstVisibleItemIndex, lastVisibleItemIndex);

			// CleanUpItems runs after measuring, so only children inside the range remain.
			return panelDesiredSize;
		}

		/// <summary>
		/// Gets the range of children that are visible.  MeasureOverride and ArrangeOverride
		/// both use this to determine which children are visible and should be generated and represented.
		/// </summary>
		/// <param name="firstVisibleItemIndex">The index of the first visible item in the ItemsControl.</param>
		/// <param name="lastVisibleItemIndex">The index of the last visible item in the ItemsControl.</param>
		private void GetVisibleRange(out int firstVisibleItemIndex, out int lastVisibleItemIndex)
		{
			// These defaults cover a missing owner or no items. The generation loop then does
			// nothing and CleanUpItems removes every child, because every index is above -1.
			firstVisibleItemIndex = 0;
			lastVisibleItemIndex = -1;

			var itemsControl = ItemsControl.GetItemsOwner(this);

			if (itemsControl == null) return;
			if (!itemsControl.HasItems) return;

			// The realized range starts at the latest keyframe before time 0, so the segment
			// running into view from the left is shown. With none, it starts at item 0.
			var firstVisibleItem = itemsControl.Items.OfType<AudioLevelKeyframeViewModel>()
				.OrderBy(x => x.KeyframeTime)
				.LastOrDefault(x => x.KeyframeTime < 0);

			if (firstVisibleItem != null)
			{
				firstVisibleItemIndex = itemsControl.Items.IndexOf(firstVisibleItem);
			}

			// The range ends at the first keyframe at or after DurationOfPanel. If there is none,
			// it runs to the last item. The indices are positions in Items, so this assumes Items
			// is sorted by time.
			var lastVisibleItem = itemsControl.Items.OfType<AudioLevelKeyframeViewModel>()
				.OrderBy(x => x.KeyframeTime)
				.FirstOrDefault(x => x.KeyframeTime >= DurationOfPanel);

			lastVisibleItemIndex = lastVisibleItem == null
					? itemsControl.Items.Count - 1
					: itemsControl.Items.IndexOf(lastVisibleItem);
		}

		/// <summary>
		/// Walks backwards so a removal does not shift the indices of children still to visit. The
		/// generator and InternalChildren are trimmed together to keep their positions aligned.
		/// </summary>
		private void CleanUpItems(int minDesiredGenerated, int maxDesiredGenerated)
		{
			UIElementCollection children = InternalChildren;
			IItemContainerGenerator generator = ItemContainerGenerator;

			for (int i = children.Count - 1; i >= 0; i--)
			{
				var childGeneratorPos = new GeneratorPosition(i, 0);
				int itemIndex = generator.IndexFromGeneratorPosition(childGeneratorPos);
				if (itemIndex < minDesiredGenerated || itemIndex > maxDesiredGenerated)
				{
					generator.Remove(childGeneratorPos, 1);
					RemoveInternalChildRange(i, 1);
				}
			}
		}

		/// <summary>
		/// Containers at the changed position are dropped for Remove, Replace and Move. Other
		/// actions are not handled here.
		/// </summary>
		protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
		{
			switch (args.Action)
			{
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Move:
					RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
					break;
			}
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (UIElement kf in Children)
			{
				var keyframeTimePixelOffset = GetKeyframeTimePixelOffset(kf);
				// Unlike the base panel, the child starts at its keyframe time and uses its own
				// desired height.
				kf.Arrange(new Rect(keyframeTimePixelOffset, 0, kf.DesiredSize.Width, kf.DesiredSize.Height));
			}

			Clip = new RectangleGeometry(
				new Rect(0, -ClipHeightPadding, finalSize.Width, finalSize.Height + ClipHeightPadding*2));
			return finalSize;
		}
	}
}
