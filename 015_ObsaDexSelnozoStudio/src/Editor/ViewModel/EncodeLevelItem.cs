namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using ObsaDex.SelnozoStudio.EditorDataTypes;

    /// <summary>
    /// One H.264 level offered by the production wizard page, with its shown name.
    /// </summary>
    public class EncodeLevelItem
    {
        public EncodeLevelItem(H264Level level, string displayName)
        {
            Level = level;
            DisplayName = displayName;
        }

        public H264Level Level { get; private set; }

        public string DisplayName { get; private set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
