/*
 * Represents one Drive file or folder as a bindable tree node, and formats its raw size and date
 * strings for display. Each node keeps its children in an observable Items collection and a Parent
 * reference, so linked nodes mirror a folder hierarchy. A change to IsShared, a replaced Items
 * collection, or any add or remove inside Items is reported through PropertyChanged, by way of
 * UpdateProperty and OnPropertyChanged. FolderSelected and FolderExpanded fire only when outside
 * code calls OnFolderSelected or OnFolderExpanded.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using GoogleDriveUI.Interfaces;
using GoogleDriveUI.Properties;
using System.Windows;
using System.Windows.Controls;

namespace GoogleDriveUI.ViewModels
{
    public class DriveFolderViewModel : INotifyPropertyChanged
    {
        public enum FileType
        {
            File,
            Folder,
        }

        /// <summary>
        /// Well-known root folders, whose display names come from resources through
        /// ConvertFolderNameIdToString.
        /// </summary>
        public enum FolderNameID
        {
            MYDRIVE,
            SHAREDWITHME,
            STARRED
        }

        public event EventHandler FolderSelected;
        public event EventHandler FolderExpanded;
        private ObservableCollection<DriveFolderViewModel> _items;
        private bool _isShared;

        public string  Id{ get; set; }
        public string  Name { get; set; }
        public FileType Type { get; set; }
        public string Extension { get; set; }
        public string DownloadUrl { get; set; }
        public DriveFolderViewModel Parent { get; set; }
        public bool IsLoadingPlaceholder{ get; set; }
        public bool IsFolderType 
        {
            get { return Type == FileType.Folder; }
        }
        public string FileSize { get; set; }
        /// <summary>
        /// Reads FileSize as a number of bytes; a null or non-numeric string gives 0.
        /// </summary>
        public double FileSizeAsDouble
        {
            get 
            {
                double fileSize;
                if (!double.TryParse(FileSize, out fileSize))
                {
                    return 0;
                }

                return fileSize;
            }
        }

        /// <summary>
        /// Divides by 1024 until the value drops below 1024, then picks the matching unit. For
        /// example, "5242880" gives 5120 KB, which is not below 1024, so it shows as 5 MB. A size
        /// of 0 or unparsable text gives an empty string, and sizes of 1024 GB or more still show
        /// in GB.
        /// </summary>
        public string FormattedFileSize
        {
            get
            {
                double fileSize = FileSizeAsDouble;

                if (fileSize.Equals(0))
                {
                    return string.Empty;
                }

                double result = fileSize / 1024; 
                if (result < 1024)
                {
                    // The KB format gets only the number, while the MB and GB formats also get the
                    // unit text as a second argument.
                    return string.Format(Resources.FILESIZE_KB_FORMAT, result);
                }

                result = result / 1024;
                if (result < 1024)
                {
                    return string.Format(Resources.FILESIZE_MB_FORMAT, result, "MB");
                }

                result = result / 1024;
                if (result < 1024)
                {
                    return string.Format(Resources.FILESIZE_GB_FORMAT, result, "GB");
                }

                return string.Format(Resources.FILESIZE_GB_FORMAT, result, "GB");
            }
        }

        public string LastModifiedDate { get; set; }
        /// <summary>
        /// Parses with the current culture and reformats with DateTime's default current-culture
        /// string; null or unparsable text gives an empty string.
        /// </summary>
        public string FormattedLastModifiedDate
        {
            get
            {
                DateTime lastModifiedDate;
                if (!DateTime.TryParse(LastModifiedDate, out lastModifiedDate))
                {
                    return string.Empty;
                }

                return lastModifiedDate.ToString();
            }
        }

        public ObservableCollection<DriveFolderViewModel> Items
        {
            get
            {
                return _items;
            }
            set
            {
                // Detaches from the old collection first, so a replaced collection no longer
                // raises Items notifications for this node.
                if (_items != null)
                {
                    _items.CollectionChanged -= OnItemsCollectionChanged;
                }
                
                UpdateProperty("Items", ref _items, value);

                // Subscribes the new collection so adds and removes inside it count as a change of
                // Items; assigning null leaves no subscription.
                if (_items != null)
                {
                    _items.CollectionChanged += OnItemsCollectionChanged;
                }
            }
        }

        public bool IsShared 
        {
            get
            {
                return _isShared;
            }
            set
            {
                UpdateProperty("IsShared", ref _isShared, value);
            }
        }

        private static string ConvertFolderNameIdToString(FolderNameID nameId)
        {
            switch (nameId)
            {
                case FolderNameID.MYDRIVE: return Resources.FOLDER_NAME_MYDRIVE;
                case FolderNameID.SHAREDWITHME: return Resources.FOLDER_NAME_SHAREDWITHME;
                case FolderNameID.STARRED: return Resources.FOLDER_NAME_STARRED;
            }

            // Fallback for an enum value outside the three named cases, such as a cast integer.
            return "Unknown Folder ID";
        }

        /// <summary>
        /// Resolves the display name from nameid, then delegates to the constructor that takes a
        /// string name.
        /// </summary>
        public DriveFolderViewModel(FolderNameID nameid, string id, FileType type, string fileSize, string lastModifiedDate, string url = null, string extension = null, bool isShared = false)
            : this(ConvertFolderNameIdToString(nameid), id, type, fileSize, lastModifiedDate, url, extension, isShared)
        {
        }

        public DriveFolderViewModel(string name, string id, FileType type, string fileSize, string lastModifiedDate, string url = null, string extension = null, bool isShared = false)
        {
            Name = name;
            Id = id;
            Type = type;
            FileSize = fileSize;
            LastModifiedDate = lastModifiedDate;
            DownloadUrl = url;
            Extension = extension;
            // Gives each new node an empty, already subscribed child collection, so Items is
            // non-null right after construction.
            Items = new ObservableCollection<DriveFolderViewModel>();
            // Because _isShared starts false, passing false raises no notification, and true
            // raises IsShared.
            IsShared = isShared;
        }

        public void OnFolderExpanded()
        {
            // The null check skips raising the event when no handler is attached.
            if (FolderExpanded != null)
            {
                FolderExpanded(this, new EventArgs());
            }
        }
        public void OnFolderSelected()
        {
            if (FolderSelected != null)
            {
                FolderSelected(this, new EventArgs());
            }
        }

        /// <summary>
        /// Turns any change inside Items into a PropertyChanged named "Items".
        /// </summary>
        private void OnItemsCollectionChanged(object sender, EventArgs args)
        {
            OnPropertyChanged("Items");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns and notifies only when object.Equals reports a difference, so setting the same
        /// value, including the same collection instance, raises nothing.
        /// </summary>
        private void UpdateProperty<T>(string name, ref T property, T value)
        {
            if (!object.Equals(property, value))
            {
                property = value;
                OnPropertyChanged(name);
            }
        }

        private void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
