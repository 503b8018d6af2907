namespace InProductNotifications
{
    /// <summary>
    /// COM callable callback interface.
    /// </summary>
    public interface IInProductNotificationsCallback
    {
        void OnMessagesUpdated(int nMessageCount);
        void OnPopupClosed();
        void OnClickShowMoreBtn();
    }
}
