namespace InProductNotifications
{
    /// <summary>
    /// Where the popup sits against its source button, and so which edge its arrow is on.
    /// </summary>
    public enum LocationState
    {
        PopupBelow,
        PopupAbove
    }
}
