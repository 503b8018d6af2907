using System;
using System.Collections.ObjectModel;
using System.Linq;
using SharedLibrary.Product.UI.Interfaces;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// One entry of a destination's publish tree. Depth is 0 for the root and one more than the
	/// parent's for every other entry; the children are listed from the service on first expansion.
	/// </summary>
	public abstract class PublishTreeItemVm : ViewModelBase
	{
		private readonly IServicesProvider _servicesProvider;
		private readonly Destination _destination;
		private readonly IUiConfiguration _uiConfiguration;
		private bool _areChildrenLoaded;
		private bool _isExpanded;
		private bool _isSelected;

		protected PublishTreeItemVm(IServicesProvider servicesProvider, Destination destination, IUiConfiguration uiConfiguration, PublishTreeItemVm parent)
		{
			_servicesProvider = servicesProvider;
			_destination = destination;
			_uiConfiguration = uiConfiguration;
			Parent = parent;
			Depth = parent == null ? 0 : parent.Depth + 1;
			Children = new ObservableCollection<PublishTreeItemVm>();
		}

		public PublishTreeItemVm Parent { get; private set; }

		public int Depth { get; private set; }

		public ObservableCollection<PublishTreeItemVm> Children { get; private set; }

		/// <summary>
		/// Expanding lists the children the first time. If listing throws, the item stays collapsed
		/// and unloaded, and the exception reaches the caller.
		/// </summary>
		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				if (_isExpanded == value) return;
				if (value && !_areChildrenLoaded)
				{
					LoadChildren();
				}
				_isExpanded = value;
				OnPropertyChanged("IsExpanded");
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected == value) return;
				_isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		/// <summary>
		/// Drops the listed children and collapses, so the next expansion lists them again.
		/// </summary>
		public void ClearChildrenAndReset()
		{
			Children.Clear();
			_areChildrenLoaded = false;
			IsExpanded = false;
			IsSelected = false;
		}

		protected IServicesProvider ServicesProvider
		{
			get { return _servicesProvider; }
		}

		protected Destination Destination
		{
			get { return _destination; }
		}

		/// <summary>
		/// Lists the publishes under this item, or returns null when there is nothing to list.
		/// </summary>
		protected abstract PublishListing ListPublishes();

		private void LoadChildren()
		{
			var listing = ListPublishes();
			_areChildrenLoaded = true;
			if (listing == null) return;

			foreach (var publish in listing.Publishes)
			{
				if (publish.PublishType == PublishType.Folder)
				{
					Children.Add(new FolderPublishVm(_servicesProvider, _destination, _uiConfiguration, publish, this));
				}
				else if (IsFileShown(publish.FileName))
				{
					Children.Add(new FilePublishVm(publish, this));
				}
			}
		}

		/// <summary>
		/// With no extension filters every file is shown; otherwise only files ending in one of
		/// them (given as "*.ext", ".ext" or "ext"), ignoring case.
		/// </summary>
		private bool IsFileShown(string fileName)
		{
			var filters = _uiConfiguration == null ? null : _uiConfiguration.FileExtensionFilters;
			if (filters == null || filters.Count == 0) return true;

			return fileName != null && filters.Any(filter => fileName.EndsWith(filter.TrimStart('*'), StringComparison.OrdinalIgnoreCase));
		}
	}
}
