using System.Globalization;
using System.Resources;

namespace GoogleDriveUI.Properties
{
    /// <summary>
    /// The dialog's strings from Resources.resx, looked up for the current UI culture.
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("GoogleDriveUI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static CultureInfo Culture { get; set; }

        public static string WINDOW_TITLE_IMPORT
        {
            get { return ResourceManager.GetString("WINDOW_TITLE_IMPORT", Culture); }
        }

        public static string WINDOW_TITLE_EXPORT
        {
            get { return ResourceManager.GetString("WINDOW_TITLE_EXPORT", Culture); }
        }

        public static string SELECT_BUTTON_IMPORT
        {
            get { return ResourceManager.GetString("SELECT_BUTTON_IMPORT", Culture); }
        }

        public static string SELECT_BUTTON_EXPORT
        {
            get { return ResourceManager.GetString("SELECT_BUTTON_EXPORT", Culture); }
        }

        public static string FETCHING_FOLDERS_TEMP_STRING
        {
            get { return ResourceManager.GetString("FETCHING_FOLDERS_TEMP_STRING", Culture); }
        }

        public static string FOLDER_NAME_MYDRIVE
        {
            get { return ResourceManager.GetString("FOLDER_NAME_MYDRIVE", Culture); }
        }

        public static string FOLDER_NAME_SHAREDWITHME
        {
            get { return ResourceManager.GetString("FOLDER_NAME_SHAREDWITHME", Culture); }
        }

        public static string FOLDER_NAME_STARRED
        {
            get { return ResourceManager.GetString("FOLDER_NAME_STARRED", Culture); }
        }

        public static string COLUMN_TITLE
        {
            get { return ResourceManager.GetString("COLUMN_TITLE", Culture); }
        }

        public static string COLUMN_FILESIZE
        {
            get { return ResourceManager.GetString("COLUMN_FILESIZE", Culture); }
        }

        public static string COLUMN_LASTMODIFIEDDATE
        {
            get { return ResourceManager.GetString("COLUMN_LASTMODIFIEDDATE", Culture); }
        }

        public static string FILESIZE_KB_FORMAT
        {
            get { return ResourceManager.GetString("FILESIZE_KB_FORMAT", Culture); }
        }

        public static string FILESIZE_MB_FORMAT
        {
            get { return ResourceManager.GetString("FILESIZE_MB_FORMAT", Culture); }
        }

        public static string FILESIZE_GB_FORMAT
        {
            get { return ResourceManager.GetString("FILESIZE_GB_FORMAT", Culture); }
        }
    }
}
