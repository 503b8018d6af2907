namespace WPFElementsRes
{
    using System.Resources;

    /// <summary>
    /// The editor's string table, looked up by IDS_ key.
    /// </summary>
    public static class WPFResources
    {
        public static ResourceManager Manager
        {
            get { return Properties.Resources.ResourceManager; }
        }
    }
}
