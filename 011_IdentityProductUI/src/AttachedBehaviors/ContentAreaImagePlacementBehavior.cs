using Identity.Product.UI.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls;
using WPFCommonControls;

namespace Identity.Product.UI.AttachedBehaviors
{
    internal static class ExtensionMethods
    {
        public static List<T> FindChildrenInLogicalTree<T>(this DependencyObject obj) where T : class
        {
            return FindChildrenInLogicalTree<T>(obj, x => true);
        }

        public static List<T> FindChildrenInLogicalTree<T>(this DependencyObject obj, System.Func<DependencyObject, bool> predicate) where T : class
        {
            var ret = new List<T>();
            FindChildrenInLogicalTree(obj, predicate, ref ret);
            return ret;
        }

        /// <summary>
        /// Depth-first search that adds matches in document order and carries on into the children
        /// of matches too.
        /// </summary>
        private static void FindChildrenInLogicalTree<T>(this DependencyObject obj, System.Func<DependencyObject, bool> predicate, ref List<T> returnList) where T : class
        {
            //
            // Iterate through the immediate logical children of the object.  
            //
            DependencyObject depObj;
            foreach (var child in LogicalTreeHelper.GetChildren(obj))
            {
                if ((depObj = child as DependencyObject) == null) continue;
                //
                // If the child obj is (derived from) the given type,
                // add it to the list of found objects
                //
                if (depObj is T && predicate(depObj))
                {
                    returnList.Add(child as T);
                }
                //
                // If the child object has logical children . . . 
                //
                depObj.FindChildrenInLogicalTree<T>(predicate, ref returnList);
            }
        }
    }

    /// <summary>
    /// Once the ContentArea control is loaded, moves its image to the top or
    ///   bottom row according to ContentImageTop and shifts the two text
    ///   blocks accordingly.
    /// </summary>
    internal class ContentAreaImagePlacementBehavior : Behavior<ContentAreaControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += (sender, e) =>
                                    {
                                        // The direct cast throws on a wrong type before the null
                                        // check can run, so that check only catches a null sender.
                                        var contentArea = (ContentAreaControl)sender;
                                        if (contentArea == null)
                                        {
                                            throw new System.InvalidOperationException(
                                                "Not attached to a Identity.Product.UI.Controls.ContentAreaControl!"); ;
                                        }

                                        // Getting here says we were initialized...

                                        // Get the Image child of the Root Grid.
                                        var image = contentArea.FindChildInLogicalTree<Image>();
                                        // Get the two textblocks of the contents and change their row 
                                        //   or positions if need be...
                                        var textBlocks = contentArea.FindChildrenInLogicalTree<TextBlock>();
                                        // The layout expects exactly one image and two text
                                        // blocks. Anything else throws on load.
                                        if (image == null || textBlocks.Count != 2)
                                        {
                                            throw new System.InvalidOperationException(
                                                "Missing expected <Image> and <TextBlocks> elements");
                                        }

                                        var row = Grid.GetRow(image);
                                        if ( contentArea.ContentImageTop )
                                        {
                                            if (row != 0)
                                            {
                                                // Moving the image to row 0 pushes each text block
                                                // down one row. The shift runs only when the image
                                                // actually moves, so reloading does not shift them
                                                // twice.
                                                Grid.SetRow(image, 0);
                                                foreach (var edit in textBlocks)
                                                {
                                                    Grid.SetRow(edit, Grid.GetRow(edit)+1);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (row == 0)
                                            {
                                                // The image moves to row 2, which assumes a
                                                // three-row grid with the text in rows 1 and 2.
                                                Grid.SetRow(image, 2);
                                                foreach (var edit in textBlocks)
                                                {
                                                    Grid.SetRow(edit, Grid.GetRow(edit) - 1);
                                                }
                                            }
                                        }
                                    };
        }
    }
}
