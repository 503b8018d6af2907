namespace ObsaDex.SelnozoStudio.ExtensionMethods
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Helpers over the visual and logical trees and over rectangles, used by the timeline's
    /// behaviours and views.
    /// </summary>
    public static class ExtensionMethods
    {
        public static double Clamp(this double value, double minimum, double maximum)
        {
            return Math.Max(minimum, Math.Min(maximum, value));
        }

        /// <summary>
        /// The nearest ancestor of type T (that the predicate accepts), or null.
        /// </summary>
        public static T FindVisualAncestor<T>(this DependencyObject element, Func<T, bool> predicate = null) where T : DependencyObject
        {
            for (DependencyObject node = ParentOf(element); node != null; node = ParentOf(node))
            {
                var match = node as T;
                if (match != null && (predicate == null || predicate(match)))
                {
                    return match;
                }
            }
            return null;
        }

        /// <summary>
        /// The first descendant of type T (that the predicate accepts), searching depth first, or null.
        /// </summary>
        public static T FindChildInVisualTree<T>(this DependencyObject element, Func<T, bool> predicate = null) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                var match = child as T;
                if (match != null && (predicate == null || predicate(match)))
                {
                    return match;
                }
                T found = child.FindChildInVisualTree(predicate);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The first logical descendant of type T, searching depth first, or null.
        /// </summary>
        public static T FindChildInLogicalTree<T>(this DependencyObject element) where T : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                var dependencyChild = child as DependencyObject;
                if (dependencyChild == null)
                {
                    continue;
                }
                var match = dependencyChild as T;
                if (match != null)
                {
                    return match;
                }
                T found = dependencyChild.FindChildInLogicalTree<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The element's own area in the coordinates of relativeTo.
        /// </summary>
        public static Rect GetBounds(this FrameworkElement element, Visual relativeTo)
        {
            return element.TransformToVisual(relativeTo).TransformBounds(new Rect(0, 0, element.ActualWidth, element.ActualHeight));
        }

        /// <summary>
        /// A rectangle in the element's coordinates moved to the coordinates of target.
        /// </summary>
        public static Rect TranslateBounds(this FrameworkElement element, Rect bounds, Visual target)
        {
            return element.TransformToVisual(target).TransformBounds(bounds);
        }

        /// <summary>
        /// Cuts the rectangle down to what lies within bounds.
        /// </summary>
        public static void ClipToBounds(ref this Rect rect, Rect bounds)
        {
            rect.Intersect(bounds);
        }

        /// <summary>
        /// Whether the rectangle lies within other from side to side, or from top to bottom.
        /// </summary>
        public static bool IsWidthOrHeightEnclosedBy(this Rect rect, Rect other)
        {
            bool widthEnclosed = rect.Left >= other.Left && rect.Right <= other.Right;
            bool heightEnclosed = rect.Top >= other.Top && rect.Bottom <= other.Bottom;
            return widthEnclosed || heightEnclosed;
        }

        /// <summary>
        /// Descendants of type T (that the predicate accepts) whose area, in the host's coordinates,
        /// meets rect, in visual tree order. The search does not go below an element that
        /// stopDescending accepts.
        /// </summary>
        public static IEnumerable<T> FindElementsInHostCoordinates<T>(this FrameworkElement host, Rect rect,
            Func<T, bool> predicate = null, Func<DependencyObject, bool> stopDescending = null) where T : FrameworkElement
        {
            var found = new List<T>();
            CollectElements(host, host, rect, predicate, stopDescending, found);
            return found;
        }

        private static void CollectElements<T>(DependencyObject node, FrameworkElement host, Rect rect,
            Func<T, bool> predicate, Func<DependencyObject, bool> stopDescending, List<T> found) where T : FrameworkElement
        {
            int count = VisualTreeHelper.GetChildrenCount(node);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(node, i);
                var match = child as T;
                if (match != null && match.IsVisible && (predicate == null || predicate(match))
                    && match.GetBounds(host).IntersectsWith(rect))
                {
                    found.Add(match);
                }
                if (stopDescending == null || !stopDescending(child))
                {
                    CollectElements(child, host, rect, predicate, stopDescending, found);
                }
            }
        }

        private static DependencyObject ParentOf(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
