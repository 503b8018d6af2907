/*
 * Code-behind for a WPF dialog that lets the user pick Google Drive files to import or a
 * destination folder to export to. The constructor shows a placeholder tree node and then fetches
 * the whole drive hierarchy off the UI thread. The tree is filled and a default folder optionally
 * selected back on the dispatcher. Choosing a tree node lists that folder's children and follows
 * its Items collection, so the list refreshes as children arrive. Selection handlers keep
 * SelectedItems and the select button's state in step, and the buttons set Result and close the
 * window, leaving Result and SelectedItems for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.ComponentModel;
using System.Linq;
using GoogleDriveUI.ViewModels;
using GoogleDriveUI.Interfaces;
using GoogleDriveUI.Properties;

namespace GoogleDriveUI
{
    public partial class GoogleDriveFileDialog
    {
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        private const int GWL_STYLE = -16;

        private const int WS_MAXIMIZEBOX = 0x10000; // maximize button

        private const int WS_MINIMIZEBOX = 0x20000;  // minimize button

        /// <summary>
        /// Reads the window's Win32 style bits and writes them back with only the minimize and
        /// maximize box flags cleared. It needs a real window handle, which is why it is called
        /// from the Loaded handler.
        /// </summary>
        private void HideMinimizeAndMaximizeButtons()
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            int currentStyle = GetWindowLong(hwnd, GWL_STYLE);
            SetWindowLong(hwnd, GWL_STYLE, currentStyle & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
        }

        public enum FileDialogResult
        {
            Select,
            Logout,
            Cancel,
        }

        public enum DialogMode
        {
            Import,
            Export,
        }

        /// <summary>
        /// Starts as Cancel and changes only through the Logout, Select and Cancel buttons or an
        /// import double-click.
        /// </summary>
        public FileDialogResult Result { get; private set; }
        /// <summary>
        /// In import mode this holds the valid file items picked in the list; in export mode it
        /// holds the single target folder.
        /// </summary>
        public List<DriveFolderViewModel> SelectedItems { get; private set; }
        public String Username { get; private set; }
        public SelectionMode FileSelectionMode { get; set; }
        public DialogMode FileDialogMode { get; set; }
        public List<DriveFolderViewModel> FileTree { get; private set; }

        /// <summary>
        /// Remembers the last sorted column and its direction, so clicking the same header again
        /// flips the order.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked;
        private ListSortDirection _lastDirection;

        public Boolean IsImportMode { get { return FileDialogMode == DialogMode.Import; } }

        public String WindowTitle { get { return IsImportMode ? Properties.Resources.WINDOW_TITLE_IMPORT : Properties.Resources.WINDOW_TITLE_EXPORT; } }
        public String SelectButtonText { get { return IsImportMode ? Properties.Resources.SELECT_BUTTON_IMPORT : Properties.Resources.SELECT_BUTTON_EXPORT; } }

        private const double MIN_COLUMN_WIDTH = 50;

        /// <summary>
        /// An empty defaultFolderId means no folder is preselected after loading.
        /// </summary>
        public GoogleDriveFileDialog(IImportManager manager, String username, String defaultFolderId = "")
        {
            InitializeComponent();
            Background = SystemColors.ControlBrush;

            // Makes XAML bindings resolve against this window's own properties, such as
            // WindowTitle and SelectButtonText.
            DataContext = this;
            Username = username;
            FileSelectionMode = SelectionMode.Extended;
            FileDialogMode = DialogMode.Import;
            SelectedItems = new List<DriveFolderViewModel>();
            FileTree = new List<DriveFolderViewModel>();

            this._lastHeaderClicked = null;
            this._lastDirection = ListSortDirection.Ascending;

            // Closing the window any other way leaves Cancel as the reported result.
            Result = FileDialogResult.Cancel;

            // This placeholder stays until InitializeTreeView or the load error handler clears the
            // tree.
            FileTreeView.Items.Add(new TreeViewItem() { Header = Properties.Resources.FETCHING_FOLDERS_TEMP_STRING });

            // Passing true also delivers drag events that column headers have already marked
            // handled, so the minimum width can still be enforced.
            FileList.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(ListViewColumnDragHandler), true);

            // The worker thread is given the UI thread's cultures, so culture-sensitive work there
            // matches the UI.
            var cultureInfo = Thread.CurrentThread.CurrentCulture;
            var uiCultureInfo = Thread.CurrentThread.CurrentUICulture;

            Action initializeAction = () =>
            {
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = uiCultureInfo;
                try
                {
                    FileTree = manager.GetFullDriveHierarchy();
                }
                catch (Exception ex)
                {
                    // Controls may only be touched on the dispatcher thread, so the error display
                    // is posted there. It removes the placeholder and shows the exception message.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        FileTreeView.Items.Clear();
                        MessageBox.Show(this, ex.Message, WindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                    return;
                }
                InitializeTreeView(defaultFolderId);
            };

            // Runs the load asynchronously, so the constructor returns before the hierarchy is
            // fetched.
            initializeAction.BeginInvoke(null, null);
        }

        /// <summary>
        /// Runs on every gripper drag. If the column ends up narrower than 50, its width is set
        /// back to 50.
        /// </summary>
        private void ListViewColumnDragHandler(object sender, DragDeltaEventArgs e)
        {
            Thumb thumb = e.OriginalSource as Thumb;
            GridViewColumnHeader gridVCH = thumb.TemplatedParent as GridViewColumnHeader;

            if (gridVCH != null && gridVCH.Column.ActualWidth < MIN_COLUMN_WIDTH)
            {
                gridVCH.Column.Width = MIN_COLUMN_WIDTH;
            }
        }

        private void FileDialogWindowLoaded(object sender, RoutedEventArgs e)
        {
            this.HideMinimizeAndMaximizeButtons();
        }


        /// <summary>
        /// Called from the worker thread, it re-posts itself to the dispatcher and returns. It then
        /// replaces the placeholder with the root folders and selects only the first root. With
        /// three roots, Count is 1 right after the first is added, so that root is selected; the
        /// other two see Count 2 and 3 and are left unselected.
        /// </summary>
        private void InitializeTreeView(String defaultFolderId)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() => InitializeTreeView(defaultFolderId)));
                return;
            }

            FileTreeView.Items.Clear();
            foreach (var driveFolder in FileTree)
            {
                InitializeParents(driveFolder);
                FileTreeView.Items.Add(driveFolder);
                // Containers are generated lazily, so layout is forced here; otherwise
                // ContainerFromItem would return null for the new root.
                FileTreeView.UpdateLayout();
                var treeViewItem = FileTreeView.ItemContainerGenerator.ContainerFromItem(driveFolder) as TreeViewItem;
                if (treeViewItem != null)
                {
                    treeViewItem.IsSelected = FileTreeView.Items.Count == 1;
                }
            }

            if (!String.IsNullOrEmpty(defaultFolderId))
            {
                FileTreeView.UpdateLayout();
                SelectFolderWithId(FileTree, defaultFolderId);
            }
        }

        /// <summary>
        /// Sets each child's Parent link recursively. SelectItemInTreeView and
        /// SelectFolderViewModel walk these links.
        /// </summary>
        private void InitializeParents(DriveFolderViewModel item)
        {
            foreach (var child in item.Items)
            {
                child.Parent = item;
                InitializeParents(child);
            }
        }

        /// <summary>
        /// Depth-first search that checks the current level before recursing; Any stops at the
        /// first subtree that matches. In export mode the parent is shown in the tree and the
        /// folder is highlighted in the list. An export match with no parent selects nothing but
        /// still returns true.
        /// </summary>
        private bool SelectFolderWithId(IList<DriveFolderViewModel> vmList, String folderIdToSelect)
        {
            var foundFolder = vmList.FirstOrDefault(vm => vm.Id == folderIdToSelect);
            if (foundFolder != null)
            {
                if (FileDialogMode == DialogMode.Export && foundFolder.Parent != null)
                {
                    SelectItemInTreeView(foundFolder.Parent);
                    FileList.SelectedItem = foundFolder;
                }
                else if (FileDialogMode == DialogMode.Import)
                {
                    SelectItemInTreeView(foundFolder);
                }

                return true;
            }

            return vmList.Any(vm => SelectFolderWithId(vm.Items, folderIdToSelect));
        }

        /// <summary>
        /// Makes folderVM the only selection, the export target. Placeholders and root folders
        /// whose name is not the FOLDER_NAME_MYDRIVE resource are refused and leave the select
        /// button disabled.
        /// </summary>
        private void SelectFolderViewModel(DriveFolderViewModel folderVM)
        {
            FileList.UnselectAll();
            SelectedItems.Clear();

            SelectButton.IsEnabled = false;

            if ((folderVM.Parent == null && Properties.Resources.FOLDER_NAME_MYDRIVE != folderVM.Name) || folderVM.IsLoadingPlaceholder) { return; }

            SelectedItems.Add(folderVM);

            SelectButton.IsEnabled = true;
        }

        /// <summary>
        /// Replaces any earlier sort with a single description on the given property and re-sorts
        /// the list items.
        /// </summary>
        private void SortItemsList(string sortBy, ListSortDirection sortDirection)
        {
            ItemCollection itemCollection = FileList.Items;
            itemCollection.SortDescriptions.Clear();
            SortDescription sd = new SortDescription(sortBy, sortDirection);
            itemCollection.SortDescriptions.Add(sd);
            itemCollection.Refresh();
        }

        /// <summary>
        /// Clicking a new header sorts its column ascending, and clicking the same header again
        /// toggles the direction. The localized header text is mapped to a view-model property. The
        /// clicked column gets an arrow template and the previous column loses its arrow.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

            if (headerClicked != null)
            {
                // The padding header fills the space after the last column and has no column to
                // sort.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    if (headerClicked != this._lastHeaderClicked)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else
                    {
                        if (this._lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }

                    string headerTitle = headerClicked.Column.Header as string;
                    string sortBy = String.Empty;

                    if (headerTitle == Properties.Resources.COLUMN_TITLE)
                        sortBy = "Name";
                    else if (headerTitle == Properties.Resources.COLUMN_FILESIZE)
                        sortBy = "FileSizeAsDouble";
                    else if (headerTitle == Properties.Resources.COLUMN_LASTMODIFIEDDATE)
                        sortBy = "LastModifiedDate";

                    SortItemsList(sortBy, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Clears the arrow from the previously sorted column so only one header shows
                    // an arrow.
                    if (this._lastHeaderClicked != null && this._lastHeaderClicked != headerClicked)
                    {
                        this._lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    this._lastHeaderClicked = headerClicked;
                    this._lastDirection = direction;
                }
            }
        }

        /// <summary>
        /// In export mode, focusing the tree again makes its current folder the target if a list
        /// click had replaced that selection.
        /// </summary>
        private void FolderTreeGotFocus(object sender, RoutedEventArgs e)
        {
            if (IsImportMode) { return; }

            var treeVM = FileTreeView.SelectedItem as DriveFolderViewModel;
            if (treeVM == null) { return; }

            if (!SelectedItems.Contains(treeVM))
            {
                SelectFolderViewModel(treeVM);
            }
        }

        /// <summary>
        /// Moves the collection-change subscription from the old folder to the new one, so only the
        /// shown folder's children drive list refreshes.
        /// </summary>
        private void FolderTreeSelectedItemChanged(Object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            var oldValueAsFolder = e.OldValue as DriveFolderViewModel;
            if (oldValueAsFolder != null)
            {
                oldValueAsFolder.Items.CollectionChanged -= FolderItemsCollectionChanged;
            }

            var vm = e.NewValue as DriveFolderViewModel;
            if (vm == null) { return; }

            vm.Items.CollectionChanged += FolderItemsCollectionChanged;
            vm.OnFolderSelected();
            RefreshFileListItems();

            if (!IsImportMode)
            {
                // In export mode, choosing a folder in the tree makes that folder the target.
                SelectFolderViewModel(vm);
            }
        }

        private void FolderItemsCollectionChanged(Object sender, EventArgs args)
        {
            RefreshFileListItems();
        }

        /// <summary>
        /// Copies the selected tree folder's children into the list. It is reached only when a
        /// DriveFolderViewModel is selected.
        /// </summary>
        private void RefreshFileListItems()
        {
            DriveFolderViewModel vm = FileTreeView.SelectedItem as DriveFolderViewModel;
            FileList.Items.Clear();
            foreach (var item in vm.Items)
            {
                FileList.Items.Add(item);
            }
        }

        /// <summary>
        /// Import accepts only files and export only folders; loading placeholders are never valid.
        /// </summary>
        private Boolean IsValidSelection(DriveFolderViewModel itemVM)
        {
            return !itemVM.IsLoadingPlaceholder && (IsImportMode ? itemVM.Type == DriveFolderViewModel.FileType.File :
                itemVM.Type == DriveFolderViewModel.FileType.Folder);
        }

        /// <summary>
        /// Rebuilds SelectedItems from the list's current selection. The button is enabled when at
        /// least one selected item is valid, so in export mode picking only files leaves it
        /// disabled.
        /// </summary>
        private void FileListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectButton.IsEnabled = false;

            SelectedItems.Clear();

            foreach (var item in FileList.SelectedItems)
            {
                DriveFolderViewModel itemVM = item as DriveFolderViewModel;

                if (itemVM == null || !IsValidSelection(itemVM)) { continue; }

                SelectedItems.Add(itemVM);
                SelectButton.IsEnabled = true;
            }
        }


        /// <summary>
        /// Double-clicking a folder opens it in the tree. Double-clicking a file in import mode
        /// picks just that file and closes with Select, while in export mode a file is ignored.
        /// </summary>
        private void ListViewItemMouseDoubleClick(object sender, MouseButtonEventArgs args)
        {
            var listViewItem = sender as ListViewItem;
            if (listViewItem == null) return;

            var itemVM = listViewItem.Content as DriveFolderViewModel;
            if (itemVM == null || itemVM.IsLoadingPlaceholder) { return; }

            if (itemVM.Type == DriveFolderViewModel.FileType.Folder)
            {
                SelectItemInTreeView(itemVM);
            }
            else if (IsImportMode)
            {
                SelectedItems.Clear();
                SelectedItems.Add(itemVM);
                Result = FileDialogResult.Select;
                Close();
            }
        }

        /// <summary>
        /// Pushes the folder and its ancestors onto a stack, so popping yields the root first. Each
        /// level is expanded and laid out so the next child's container exists. For a path MyDrive,
        /// A, B it expands MyDrive, then A, and selects B.
        /// </summary>
        private void SelectItemInTreeView(DriveFolderViewModel folder)
        {
            var itemStack = new Stack<DriveFolderViewModel>();

            for (var item = folder; item != null; item = item.Parent)
            {
                itemStack.Push(item);
            }

            TreeViewItem container = FileTreeView.ItemContainerGenerator.ContainerFromItem(itemStack.Pop()) as TreeViewItem;

            while (itemStack.Count > 0)
            {
                if (!container.IsExpanded)
                {
                    container.IsExpanded = true;
                    container.UpdateLayout();
                }

                container = container.ItemContainerGenerator.ContainerFromItem(itemStack.Pop()) as TreeViewItem;
            }

            container.IsSelected = true;
        }

        private void LogOutButtonClick(Object sender, EventArgs e)
        {
            Result = FileDialogResult.Logout;
            Close();
        }

        private void SelectButtonClick(Object sender, EventArgs e)
        {
            Result = FileDialogResult.Select;
            Close();
        }

        private void CancelButtonClick(Object sender, EventArgs e)
        {
            Result = FileDialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The Expanded event bubbles up from nested items, so OriginalSource identifies the item
        /// that was actually expanded.
        /// </summary>
        private void FileTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            var treeViewItem = e.OriginalSource as TreeViewItem;
            var vm = treeViewItem?.Header as DriveFolderViewModel;

            if (vm != null)
            {
                vm.OnFolderExpanded();
            }
        }
    }
}
