namespace TSInProductNotifications
{
    /// <summary>
    /// COM callable callback interface.
    /// </summary>
    public interface ICallback
    {
        void OnMessagesUpdated(int nMessageCount);
        void OnPopupClosed();
        void OnClickedShowMoreBtn();
    }
}
