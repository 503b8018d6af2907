/*
 * Keeps the last entry of an ItemsControl visible. Attaching subscribes to the control's Items
 * collection, and each change looks up the generated container of the last item and brings it into
 * view. Detaching removes the handler.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace SharedLibrary.Product.UI.AttachedBehaviors
{
	public class ScrollNewItemIntoViewWhenAddedBehavior : Behavior<ItemsControl>
	{
		protected override void OnAttached()
		{
			INotifyCollectionChanged incc = AssociatedObject.Items;
			incc.CollectionChanged += OnCollectionChanged;
			base.OnAttached();
		}

		protected override void OnDetaching()
		{
			INotifyCollectionChanged incc = AssociatedObject.Items;
			incc.CollectionChanged -= OnCollectionChanged;
			base.OnDetaching();
		}

		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs eventArgs)
		{
			var items = sender as ItemCollection;
			if (items == null || items.IsEmpty)
			{
				return;
			}

			// Assumes new items land at the end. Any change, including a removal, scrolls to
			// whatever is last.
			var mostRecentlyAdded = items[items.Count - 1];
			var container = AssociatedObject.ItemContainerGenerator.ContainerFromItem(mostRecentlyAdded) as FrameworkElement;
			// ContainerFromItem returns null when no container is generated yet, as can happen
			// under virtualization, so nothing is scrolled.
			if (container == null)
			{
				return;
			}

			container.BringIntoView();
		}
	}
}
