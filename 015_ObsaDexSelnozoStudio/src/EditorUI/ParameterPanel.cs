using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObsaDex.SelnozoStudio.EditorUI
{
	/// <summary>
	/// Places each child with its left edge at Time times PixelsPerFrame. Children with
	/// ParameterVisible false are left out of measuring.
	/// </summary>
	public class ParameterPanel:Panel
	{
		public static readonly DependencyProperty PixelsPerFrameProperty = DependencyProperty.Register("PixelsPerFrame", typeof(double), typeof(ParameterPanel),
						new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty TimeProperty = DependencyProperty.RegisterAttached("Time", typeof(long), typeof(ParameterPanel),
						new FrameworkPropertyMetadata((long)0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		public static readonly DependencyProperty IsBlockedProperty = DependencyProperty.RegisterAttached("IsBlocked", typeof(bool), typeof(ParameterPanel),
						new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		public static readonly DependencyProperty ParameterVisibleProperty = DependencyProperty.RegisterAttached("ParameterVisible", typeof(bool), typeof(ParameterPanel),
						new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		public static readonly DependencyProperty IsTimelineParameterProperty = DependencyProperty.RegisterAttached("IsTimelineParameter", typeof(bool), typeof(ParameterPanel),
						new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentArrange));

		public static readonly DependencyProperty IsRenamingParameterProperty = DependencyProperty.RegisterAttached("IsRenamingParameter", typeof(bool), typeof(ParameterPanel),
						new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange));

		/// <summary>
		/// Gets or sets the clip height padding.
		/// </summary>
		/// <value>The clip height padding.</value>
		public double ClipHeightPadding { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [children allowed to overlap].
		/// </summary>
		/// <value><c>true</c> if [children allowed to overlap]; otherwise, <c>false</c>.</value>
		public bool ChildrenAllowedToOverlap { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [size children to available space].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [size children to available space]; otherwise, <c>false</c>.
		/// </value>
		public bool SizeChildrenToAvailableSpace { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ParameterPanel"/> class.
    /// </summary>
		public ParameterPanel()
			: base()
		{
			// With these defaults every unblocked child is measured at unlimited width and takes
			// its natural size.
			ChildrenAllowedToOverlap = true;
			SizeChildrenToAvailableSpace = false;
		}

		/// <summary>
        /// Gets or sets the pixels per frame.
        /// </summary>
        /// <value>The pixels per frame.</value>
		public double PixelsPerFrame
		{
			get { return (double)GetValue(PixelsPerFrameProperty); }
			set { SetValue(PixelsPerFrameProperty, value); }
		}

		/// <summary>
		/// Sets the time.
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
        /// <param name="value">The value.</param>
		public static void SetTime(DependencyObject dependencyObject, long value)
		{
			dependencyObject.SetValue(TimeProperty, value);
		}

		/// <summary>
		/// Gets the time.
		/// </summary>
		/// <param name="element">The element.</param>
        /// <returns></returns>
		protected static long GetTime(DependencyObject element)
		{
			return (long)element.GetValue(TimeProperty);
		}

		/// <summary>
		/// Sets the is blocked.
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
        /// <param name="value">The value.</param>
		public static void SetIsBlocked(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(IsBlockedProperty, value);
		}

		/// <summary>
		/// Gets a value indicating whether this instance is blocked.
		/// </summary>
		/// <param name="element">The element.</param>
        /// <returns></returns>
		protected static bool GetIsBlocked(DependencyObject element)
		{
			return (bool)element.GetValue(IsBlockedProperty);
		}

		/// <summary>
		/// Sets the parameter visible.
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
        /// <param name="value">The value.</param>
		public static void SetParameterVisible(DependencyObject dependencyObject, bool value)
		{
			dependencyObject.SetValue(ParameterVisibleProperty, value);
		}

		/// <summary>
		/// Gets the parameter visible.
		/// </summary>
		/// <param name="element">The element.</param>
        /// <returns></returns>
		public static bool GetParameterVisible(DependencyObject element)
		{
			return (bool)element.GetValue(ParameterVisibleProperty);
		}

		/// <summary>
		/// Sets the is timeline parameter.
		/// </summary>
		/// <param name="d">The d.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
		public static void SetIsTimelineParameter(DependencyObject d, bool value)
		{
			d.SetValue(IsTimelineParameterProperty, value);
		}

		/// <summary>
		/// Gets a value indicating whether this instance is timeline parameter.
		/// </summary>
		/// <param name="element">The element.</param>
        /// <returns></returns>
		public static bool GetIsTimelineParameter(DependencyObject element)
		{
			return (bool)element.GetValue(IsTimelineParameterProperty);
		}
		/// <summary>
		/// Sets the is renaming parameter.
		/// </summary>
		/// <param name="d">The d.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
		public static void SetIsRenamingParameter(DependencyObject d, bool value)
		{
			d.SetValue(IsRenamingParameterProperty, value);
		}
		/// <summary>
		/// Gets a value indicating whether this instance is renaming parameter.
		/// </summary>
		/// <param name="element">The element.</param>
        /// <returns></returns>
		public static bool GetIsRenamingParameter(DependencyObject element)
		{
			return (bool)element.GetValue(IsRenamingParameterProperty);
		}

		protected double GetTimePixelOffset(DependencyObject element)
		{
			long time = GetTime(element);
			// Example: time 50 at 1.5 pixels per frame gives an offset of 75.
			return time * PixelsPerFrame;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size size = new Size(0, 0);
			// OrderBy is stable, so children with equal times keep their collection order, which
			// decides the grouping below.
			var orderedChildren = Children.Cast<UIElement>().Where(element => element != null && GetParameterVisible(element)).OrderBy(GetTime).ToList();
			for (int i = 0; i < orderedChildren.Count; i++)
			{
				UIElement childElement = orderedChildren[i];
				double x = GetTimePixelOffset(childElement);				
				// Blocked children get no width and others get unlimited width. When overlap is
				// off and another child follows, the width is narrowed below.
				Size childSize = GetIsBlocked(childElement) ? new Size(0, Double.PositiveInfinity) : new Size(Double.PositiveInfinity, Double.PositiveInfinity);

        //if we have more children that need to be drawn
				if (!ChildrenAllowedToOverlap && orderedChildren.Count > (i + 1))
				{
					// loop over all the ones that are at the same x location, and are timeline parameters, choosing the last one
					// if there is a renaming parameter at that time, make the timeline parameter have 0 width, and use the rename parameter for calculating the width
					// arrange uses this information to position the elements.
					long curTime = GetTime(childElement);
					var nextChildEl = orderedChildren[i + 1];
					long nextTime = GetTime(nextChildEl);
					double nextX = GetTimePixelOffset(nextChildEl);
					UIElement renameElement = null;

					int j = i;
					// Walks every child that shares the current child's time, leaving j at the
					// first later time or at the end. Each one is measured at zero width. A
					// renaming parameter always takes the slot, so the last one wins. A timeline
					// parameter takes it only while the slot is empty, so the first one is kept.
					while (j < orderedChildren.Count && curTime == nextTime)
					{
						var nextChild = orderedChildren[j];
						nextChild.Measure(new Size(0, double.PositiveInfinity));
						if (GetIsRenamingParameter(nextChild))
						{
							renameElement = nextChild;
						}
						if (GetIsTimelineParameter(nextChild) && renameElement == null)
						{
							renameElement = nextChild;
						}
						j++;
						if (j < orderedChildren.Count)
						{
							nextTime = GetTime(orderedChildren[j]);
						}
					}
					if (renameElement == null)
					{
						// No other child shares this time, so the width runs to the next child's
						// start. A renaming parameter keeps the width already in childSize.
						if (j == i)
						{
							if (!GetIsRenamingParameter(childElement))
							{
								childSize.Width = GetIsBlocked(childElement) ? 0 : nextX - x;
							}
						}
						else if (j < orderedChildren.Count)
						{
							// A shared time with no timeline or renaming parameter makes the
							// current child span to the first child after the group. Times 10, 10,
							// 30 at 2 pixels give a width of 40. If the group runs to the end, the
							// width stays as set above.
							var xmlParameter = orderedChildren[j];
							nextX = GetTimePixelOffset(xmlParameter);

							childSize.Width = GetIsBlocked(childElement) ? 0 : nextX - x;
						}
					}
					else
					{
						// The chosen child is measured again below in place of the current one,
						// which keeps the zero width from the loop. A renaming child uses the
						// current child's childSize. A timeline child spans to the first child
						// after the group.
						childElement = renameElement;
						if (!GetIsRenamingParameter(childElement))
						{
							x = GetTimePixelOffset(childElement);
							if (j < orderedChildren.Count)
							{
								var xmlParameter = orderedChildren[j];
								nextX = GetTimePixelOffset(xmlParameter);

								childSize.Width = nextX - x;
							}
						}
					}
				}
				childElement.Measure(childSize);
				// Desired width is the largest start offset. Child widths are not added to it.
				size.Width = Math.Max(size.Width, x);
        //make sure that the height is the same as the largest child
        size.Height = Math.Max(size.Height, childElement.DesiredSize.Height);
			}

			return size;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (UIElement childElement in Children)
			{
				double x = GetTimePixelOffset(childElement);

				if (SizeChildrenToAvailableSpace == true)
				{
          // Only the height is stretched to the panel; the width always stays the desired width.
          childElement.Arrange(new Rect(x, 0, childElement.DesiredSize.Width, finalSize.Height));
				}
        else
        {
				  childElement.Arrange(new Rect(x, 0, childElement.DesiredSize.Width, childElement.DesiredSize.Height));
        }
				// Renaming parameters are drawn above the other children.
				Panel.SetZIndex(childElement, GetIsRenamingParameter(childElement) ? 1 : 0);
			}
			Clip = new RectangleGeometry(new Rect(0, -ClipHeightPadding, finalSize.Width, finalSize.Height + (ClipHeightPadding * 2)));
			return finalSize;
		}
	}
}
