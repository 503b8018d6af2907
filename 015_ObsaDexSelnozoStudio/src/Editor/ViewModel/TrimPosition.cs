namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    /// <summary>
    /// Which edge of a clip a trim or clip-speed drag moves.
    /// </summary>
    public enum TrimPosition
    {
        Start,
        End
    }
}
