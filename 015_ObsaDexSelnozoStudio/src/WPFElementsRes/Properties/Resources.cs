/*
 * Gives typed access to the string resources named WPFElementsRes.Resources in this assembly,
 * creating the manager on first use and looking each string up under Culture.
 */
namespace WPFElementsRes.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Typed access to WPFElementsRes/Resources.resx.
    /// </summary>
    public static class Resources
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on the first read and then reused for every later lookup.
                if (_resourceManager == null)
                {
                    _resourceManager = new ResourceManager("WPFElementsRes.Resources", typeof(Resources).Assembly);
                }
                return _resourceManager;
            }
        }

        /// <summary>
        /// While this is null, lookups use the thread's current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string IDS_TrialWatermark_Key_Entered_Is_Not_Valid
        {
            get { return ResourceManager.GetString("IDS_TrialWatermark_Key_Entered_Is_Not_Valid", Culture); }
        }
    }
}
