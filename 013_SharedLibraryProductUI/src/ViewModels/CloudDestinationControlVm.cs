/*
 * Tracks an open path through a cloud destination's publish tree. OpenPublishTreeItems starts with
 * the root, and each selected folder is expanded and appended. Selecting an item at some depth
 * first removes every open level at or beyond that depth, so the list stays one path from the
 * root. The view model also holds the current file and folder selections and the file name text.
 * It exposes the selection handlers as lazily created commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SharedLibrary.Product.UI.Exceptions;
using SharedLibrary.Product.UI.Interfaces;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// Destination control for Cloud Destinations
	/// </summary>
	public class CloudDestinationControlVm : DestinationControlVm
	{
		private readonly bool _isImporting;
		private readonly IUiConfiguration _uiConfiguration;

		private string _fileNameControlText;
		private ICommand _filePublishTreeItemSelectedCommand;
		private ICommand _folderPublishTreeItemSelectedCommand;

		/// <summary>
		/// Starts with nothing open. LoadRootPublishSummaries must run before any selection
		/// command, because CollapsePublishTreeItems throws on an empty list.
		/// </summary>
		public CloudDestinationControlVm(bool isImporting, IUiConfiguration uiConfiguration)
		{
			this._isImporting = isImporting;
			this._uiConfiguration = uiConfiguration;
			FileNameControlText = "";

			CurrentFileSelection = null;
			CurrentFolderSelection = null;

			OpenPublishTreeItems = new ObservableCollection<PublishTreeItemVm>();
		}

		/// <summary>
		/// The tree spans 2 grid rows when importing and 1 otherwise.
		/// </summary>
		public int PublishTreeRowSpan
		{
			get
			{
				if (!_isImporting)
				{
					return 1;
				}
				return 2;
			}
		}

		public String FileNameControlText
		{
			get
			{
				return this._fileNameControlText;
			}
			set
			{
				if (this._fileNameControlText != value)
				{
					this._fileNameControlText = value;
					OnPropertyChanged("FileNameControlText");
				}
			}
		}		

		public FilePublishVm CurrentFileSelection { get; private set; }

		public FolderPublishVm CurrentFolderSelection { get; private set; }

		public ObservableCollection<PublishTreeItemVm> OpenPublishTreeItems { get; private set; }

		private void FolderPublishTreeItemSelected(FolderPublishVm selection)
		{
			// Example: with levels of depth 0, 1 and 2 open, selecting a depth-1 folder collapses
			// the children of index 0, removes both deeper levels, and then appends the new
			// folder.
			CollapsePublishTreeItems(selection.Depth);

			try
			{
				// If this block throws ServicesProviderException, the error is shown, the folder's
				// children are reset, and the path is trimmed again so the failed folder does not
				// stay open.
				selection.IsExpanded = true;

				OpenPublishTreeItems.Add(selection);

				CurrentFileSelection = null;
				CurrentFolderSelection = selection;
			}
			catch (ServicesProviderException exception)
			{
				MessageBox.Show(exception.Message, Resources.Resources.DestinationListTitle, MessageBoxButton.OK, MessageBoxImage.Error);

				selection.ClearChildrenAndReset();
				CollapsePublishTreeItems(selection.Depth);
			}
		}

		private void FilePublishTreeItemSelected(FilePublishVm selection)
		{
			// Files are never added to the path. The file's name fills the text box, and its
			// parent becomes the current folder, or null if the parent is not a FolderPublishVm.
			CollapsePublishTreeItems(selection.Depth);

			CurrentFileSelection = selection;
			FileNameControlText = selection.FileName;
			CurrentFolderSelection = selection.Parent as FolderPublishVm;
		}

		public ICommand FilePublishTreeItemSelectedCommand
		{
			get
			{
				// Created once and cached, so every binding receives the same command instance.
				return _filePublishTreeItemSelectedCommand ?? (_filePublishTreeItemSelectedCommand = new RelayCommand<FilePublishVm>(FilePublishTreeItemSelected));
			}
		}

		public ICommand FolderPublishTreeItemSelectedCommand
		{
			get
			{
				return _folderPublishTreeItemSelectedCommand ?? (_folderPublishTreeItemSelectedCommand = new RelayCommand<FolderPublishVm>(FolderPublishTreeItemSelected));
			}
		}

		public void LoadRootPublishSummaries(IServicesProvider servicesProvider, Destination destination)
		{
			// Any open level means the root is already loaded, so repeated calls keep the current
			// path.
			if (OpenPublishTreeItems.Count > 0) return;

			var rootPublishTreeVm = new PublishTreeRootVm(servicesProvider, destination, _uiConfiguration);

			OpenPublishTreeItems.Add(rootPublishTreeVm);

			rootPublishTreeVm.IsExpanded = true;
		}

		private void CollapsePublishTreeItems(int depth)
		{
			// Valid depths run from 1 to Count, because depth d needs an open parent at index d -
			// 1.
			if (depth < 1 || depth > OpenPublishTreeItems.Count)
			{
				throw new ArgumentOutOfRangeException("depth");
			}

			// Collapses the siblings of the new selection under its parent.
			foreach (var child in OpenPublishTreeItems[depth - 1].Children)
			{
				child.IsExpanded = false;
			}

			// ToList snapshots the matches, since removing from the collection while Where
			// enumerates it would throw.
			foreach (var itemToRemove in OpenPublishTreeItems.Where(x => x.Depth >= depth).ToList())
			{
				// Children of removed levels are deselected and collapsed before their level is
				// removed.
				foreach (var openPublishTreeItem in itemToRemove.Children)
				{
					openPublishTreeItem.IsSelected = false;
					openPublishTreeItem.IsExpanded = false;
				}
				OpenPublishTreeItems.Remove(itemToRemove);
			}
		}

		/// <summary>
		/// Resets the view to the root alone: deeper levels are removed, the root's children are
		/// deselected, and the selections and file name are cleared. Does nothing if no root is
		/// loaded.
		/// </summary>
		public void CollapseAndDeselectAllItems()
		{
			if (OpenPublishTreeItems.Count == 0) return;

			CollapsePublishTreeItems(1);

			// CollapsePublishTreeItems(1) collapses the root's children but does not deselect
			// them, so that is done here.
			foreach (var child in OpenPublishTreeItems[0].Children)
			{
				child.IsSelected = false;
			}

			CurrentFileSelection = null;
			CurrentFolderSelection = null;
			FileNameControlText = "";
		}
	}
}
