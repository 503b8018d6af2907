#region Using directives

using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

#endregion

namespace ObsaDex.SelnozoStudio.EditorUI
{
	/// <summary>
	/// Items panel that creates containers only for the items its subclass asks for. A realization
	/// pass (RealizeOverride) runs in batches at background priority: it returns the state to resume
	/// from, or null once every item has been seen. InvalidateReality starts a new pass.
	/// </summary>
	public abstract class VirtualPanel : VirtualizingPanel
	{
		#region Fields

		private INotifyCollectionChanged _items;
		private bool _realityPending;

		#endregion

		#region Realization

		/// <summary>
		/// Realizes or virtualizes a batch of items starting at state (null on a fresh pass) and
		/// returns where the next batch starts, or null when the pass is done.
		/// </summary>
		protected abstract object RealizeOverride(IEnumerable items, object state);

		/// <summary>
		/// Called with the owner's item collection whenever it changes.
		/// </summary>
		protected virtual void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
		}

		public void InvalidateReality()
		{
			if (_realityPending)
			{
				return;
			}
			_realityPending = true;
			Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action<object>(Realize), (object)null);
		}

		private void Realize(object state)
		{
			ItemsControl owner = ItemsControl.GetItemsOwner(this);
			object next = owner == null ? null : RealizeOverride(owner.Items, state);
			InvalidateMeasure();
			if (next != null)
			{
				Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action<object>(Realize), next);
			}
			else
			{
				_realityPending = false;
			}
		}

		/// <summary>
		/// Creates (or finds) the container of the item at itemIndex and puts it among the children.
		/// </summary>
		protected UIElement RealizeItem(int itemIndex, bool measure)
		{
			UIElementCollection children = InternalChildren;
			IItemContainerGenerator generator = ItemContainerGenerator;
			GeneratorPosition position = generator.GeneratorPositionFromIndex(itemIndex);
			int childIndex = position.Offset == 0 ? position.Index : position.Index + 1;
			UIElement child;
			using (generator.StartAt(position, GeneratorDirection.Forward, true))
			{
				bool isNewlyRealized;
				child = generator.GenerateNext(out isNewlyRealized) as UIElement;
				if (child == null)
				{
					return null;
				}
				if (isNewlyRealized)
				{
					if (childIndex >= children.Count)
					{
						AddInternalChild(child);
					}
					else
					{
						InsertInternalChild(childIndex, child);
					}
					generator.PrepareItemContainer(child);
				}
			}
			if (measure)
			{
				child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			}
			return child;
		}

		/// <summary>
		/// Removes the container of the item at itemIndex, if it has one.
		/// </summary>
		protected void VirtualizeItem(int itemIndex)
		{
			IItemContainerGenerator generator = ItemContainerGenerator;
			GeneratorPosition position = generator.GeneratorPositionFromIndex(itemIndex);
			if (position.Offset == 0)
			{
				generator.Remove(position, 1);
				RemoveInternalChildRange(position.Index, 1);
			}
		}

		#endregion

		#region VirtualizingPanel overrides

		protected override void OnIsItemsHostChanged(bool oldIsItemsHost, bool newIsItemsHost)
		{
			base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);
			if (_items != null)
			{
				_items.CollectionChanged -= ItemsCollectionChanged;
				_items = null;
			}
			ItemsControl owner = newIsItemsHost ? ItemsControl.GetItemsOwner(this) : null;
			if (owner != null)
			{
				_items = owner.Items;
				_items.CollectionChanged += ItemsCollectionChanged;
				OnItemsChanged(owner.Items, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				InvalidateReality();
			}
		}

		protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
		{
			base.OnItemsChanged(sender, args);
			switch (args.Action)
			{
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
					if (args.ItemUICount > 0)
					{
						RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
					}
					break;
				case NotifyCollectionChangedAction.Move:
					if (args.ItemUICount > 0)
					{
						RemoveInternalChildRange(args.OldPosition.Index, args.ItemUICount);
					}
					break;
			}
		}

		private void ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			OnItemsChanged(sender, e);
			InvalidateReality();
		}

		#endregion
	}
}
