namespace InProductNotifications
{
    /// <summary>
    /// The host's callback: unread count, popup closed, show-more clicked.
    /// </summary>
    public interface IInProductNotificationsCallback
    {
        void OnMessagesUpdated(int nMessageCount);
        void OnPopupClosed();
        void OnClickShowMoreBtn();
    }
}
