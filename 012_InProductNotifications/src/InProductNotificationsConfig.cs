namespace InProductNotifications
{
    /// <summary>
    /// What the wrapper needs: the asset service and collection, the cache and avatar files, the
    /// poll period and the host's callback.
    /// </summary>
    public class InProductNotificationsConfig
    {
        public string AssetUrl { get; set; }
        public string AssetCollectionName { get; set; }
        public IInProductNotificationsCallback Callback { get; set; }
        public string NotificationCachePath { get; set; }
        public string CachedAvatarPath { get; set; }
        public string TempCachedAvatarPath { get; set; }
        public string DefaultAvatarPath { get; set; }
        public int PollPeriodMins { get; set; }
    }
}
