namespace InProductNotifications
{
    /// <summary>
    /// The host's callback: unread count, popup closed, show-more clicked. 014's ICallback declares
    /// the same members for COM (show-more as OnClickedShowMoreBtn); the wrapper, 014's
    /// constructor and the host's adapter all take this one.
    /// </summary>
    public interface IInProductNotificationsCallback
    {
        void OnMessagesUpdated(int nMessageCount);
        void OnPopupClosed();
        void OnClickShowMoreBtn();
    }
}
