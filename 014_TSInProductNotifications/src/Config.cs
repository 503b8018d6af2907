/*
 * Holds the notification service settings and popup colours for one registry key, fills them from
 * the registry with a default per value, and writes them back. Load reads each property through
 * InProductNotificationHelper, and Persist writes the same twelve value names. A colour that
 * Persist saves as "#AARRGGBB" text therefore reads back through ColorConverter on the next Load.
 * Both methods return true without checking anything.
 */
using System.Windows.Media;
using Microsoft.Win32;

namespace TSInProductNotifications
{
    public class Config
    {
        /// <summary>
        /// Full registry key path including the hive name, such as HKEY_CURRENT_USER, because
        /// Registry.GetValue and Registry.SetValue need it; Load and Persist both use it.
        /// </summary>
        protected string _RegPath;

        public Config(string strPath)
        {
            _RegPath = strPath;
        }

        public bool Load()
        {
            // A missing string value comes back as an empty string rather than null, and that is
            // what the caller tests before using its own fallback.
            EndPoint = InProductNotificationHelper.ReadRegistryStringValue(_RegPath, "EndPoint");
            Collection = InProductNotificationHelper.ReadRegistryStringValue(_RegPath, "Collection");
            CacheLocation = InProductNotificationHelper.ReadRegistryStringValue(_RegPath, "CacheLocation");
            // PollFrequency falls back to 60 when absent; a stored value must be a DWORD for the
            // helper's int cast to succeed.
            PollFrequency = InProductNotificationHelper.ReadRegistryIntValue(_RegPath, "PollFrequency", 60);

            // Each colour falls back to a fixed RGB default when the value or key is absent, e.g.
            // header green 90,142,34.
            HeaderBackgroundColor = InProductNotificationHelper.ReadRegistryColorValue(_RegPath, "HeaderBackgroundColor", Color.FromRgb(90, 142, 34));
            UnreadColor = InProductNotificationHelper.ReadRegistryColorValue(_RegPath, "UnreadColor", Color.FromRgb(164, 196, 131));
            SeparatorColor = InProductNotificationHelper.ReadRegistryColorValue(_RegPath, "SeparatorColor", Color.FromRgb(85, 85, 85));
            BodyForegroundColor = InProductNotificationHelper.ReadRegistryColorValue(_RegPath, "BodyForegroundColor", Colors.White);
            BottomBarBackgroundColor = InProductNotificationHelper.ReadRegistryColorValue(_RegPath, "BottomBarBackgroundColor", Color.FromRgb(51, 51, 51));
            HeaderForegroundColor = InProductNotificationHelper.ReadRegistryColorValue(_RegPath, "HeaderForegroundColor", Colors.White);
            ListBackgroundColor = InProductNotificationHelper.ReadRegistryColorValue(_RegPath, "ListBackgroundColor", Color.FromRgb(61, 61, 61));
            MessageHyperlinkColor = InProductNotificationHelper.ReadRegistryColorValue(_RegPath, "MessageHyperlinkColor", Color.FromRgb(90, 142, 34));

            return true;
        }

        public bool Persist()
        {
            Registry.SetValue(_RegPath, "EndPoint", EndPoint);
            Registry.SetValue(_RegPath, "Collection", Collection);
            Registry.SetValue(_RegPath, "CacheLocation", CacheLocation);
            // An int is written as a DWORD, which ReadRegistryIntValue can cast straight back.
            Registry.SetValue(_RegPath, "PollFrequency", PollFrequency);

            // Color is not a registry type, so SetValue stores its ToString text, such as
            // "#FF5A8E22", as a string value; SetValue also creates the key if it does not exist
            // yet.
            Registry.SetValue(_RegPath, "HeaderBackgroundColor", HeaderBackgroundColor);
            Registry.SetValue(_RegPath, "UnreadColor", UnreadColor);
            Registry.SetValue(_RegPath, "SeparatorColor", SeparatorColor);
            Registry.SetValue(_RegPath, "BodyForegroundColor", BodyForegroundColor);
            Registry.SetValue(_RegPath, "BottomBarBackgroundColor", BottomBarBackgroundColor);
            Registry.SetValue(_RegPath, "HeaderForegroundColor", HeaderForegroundColor);
            Registry.SetValue(_RegPath, "ListBackgroundColor", ListBackgroundColor);
            Registry.SetValue(_RegPath, "MessageHyperlinkColor", MessageHyperlinkColor);

            return true;
        }

        public string EndPoint { get; set; }
        public string Collection { get; set; }
        public string CacheLocation { get; set; }
        public int PollFrequency { get; set; }

        public Color HeaderBackgroundColor { get; set; }
        public Color UnreadColor { get; set; }
        public Color SeparatorColor { get; set; }
        public Color BodyForegroundColor { get; set; }
        public Color BottomBarBackgroundColor { get; set; }
        public Color HeaderForegroundColor { get; set; }
        public Color ListBackgroundColor { get; set; }
        public Color MessageHyperlinkColor { get; set; }
    }
}
