/*
 * Fetches notification messages from a named asset collection, keeps the newest five, and shows
 * them in the popup view model, persisting them with their read flags to a JSON cache file.
 * Startup loads the cache, fetches once and starts the DispatcherTimer. Each tick stops the timer,
 * runs the fetch on a background task, applies the result on the popup's dispatcher, then restarts
 * the timer. The cached list is touched from both the fetch thread and the UI thread, so it is
 * guarded by _cachedMessagesLock. Closing the popup marks everything read, rewrites the cache and
 * reports zero unread to the config callback.
 */
using MessageGrabber;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ObsaDex.CloudServices.Api.Clients.AssetService;
using ObsaDex.CloudServices.Api.Models.AssetService;

namespace InProductNotifications
{
    #region Wrapper
    public class InProductNotificationsWrapper
    {
        private NotificationsPopupVm _popupVm;
        public NotificationsPopupVm PopupVm
        {
            get { return _popupVm; }
            private set { _popupVm = value; }
        }
        private InProductNotificationsConfig _config;
        private readonly NotificationsPopup _popup;
        private AssetClient _assetClient;
        private DispatcherTimer _timer;

        /// <summary>
        /// The setter turns null into an empty list, so readers can enumerate without checks, for
        /// example when a cache file holding the JSON literal null deserializes to null.
        /// </summary>
        private List<MessageData> _cachedMessages;
        private List<MessageData> CachedMessages
        {
            get { return _cachedMessages; }
            set { _cachedMessages = value ?? new List<MessageData>(); }
        }

        /// <summary>
        /// Guards CachedMessages and the Read flags on its items, which GetMessages reads on a pool
        /// thread while PopupClosed and the update continuation write them on the UI side.
        /// </summary>
        private object _cachedMessagesLock = new Object();

        public InProductNotificationsWrapper(InProductNotificationsConfig config)
        {
            _popupVm = new NotificationsPopupVm();
            _popup = new NotificationsPopup(_popupVm);
            _timer = null;

            _popupVm.Callback = config.Callback;
            _config = config;
            // ContextIdle priority runs the tick only once the dispatcher has finished
            // higher-priority work; a PollPeriodMins of 15 gives one tick every 15 minutes.
            _timer = new DispatcherTimer(DispatcherPriority.ContextIdle);
            _timer.Tick += (sender, args) => UpdateMessages();
            _timer.Interval = TimeSpan.FromMinutes(_config.PollPeriodMins);
            CachedMessages = new List<MessageData>();

            _popup.Closed += PopupClosed;
        }


        public void Startup()
        {
            // Loading the cache first lets the popup show the last known messages and unread count
            // before the network fetch completes.
            LoadCachedMessages();
            UpdateMessages();
            _timer.Start();
        }

        public void Shutdown()
        {
            // could be a race condition where you startup and immediately shut down. If so, nothing to shut down, so just return
            if (_timer == null)
            { return; }

            _timer.Stop();
        }

        public void ShowPopup(int xSrc, int ySrc, int wSrc, int hSrc)
        {
            // SourceRect is the on-screen rectangle of the element the popup anchors to; the
            // position must be computed from it before the popup opens.
            _popupVm.SourceRect = new Rect(xSrc, ySrc, wSrc, hSrc);
            _popupVm.UpdatePopupPosition();

            // Messages are sorted newest first, so scrolling to the top puts the newest one in
            // view.
            _popup.NotificationList.ScrollToTop();
            _popup.IsOpen = true;

            //Helper class that activates the topmost popup window to get it the focus
            NativeMethods.ActivatePopup(_popup);
        }

        /// <summary>
        /// Cached and displayed messages are usually the same instances, because UpdateMessages
        /// caches task.Result and fills MessageCollection from that same list. Both are still
        /// marked read under the lock. The list is then saved, so the read state survives a restart
        /// and the unread count drops to zero.
        /// </summary>
        private void PopupClosed(object sender, EventArgs e)
        {
            // set these to read even if they weren't. Don't want the magic marker to come up again until something new happens
            lock (_cachedMessagesLock)
            {
                CachedMessages.ForEach(m => { m.Read = true; });
                foreach (var message in _popupVm.MessageCollection)
                {
                    message.Read = true;
                }
            }
            CacheMessages(CachedMessages);
            _config.Callback.OnMessagesUpdated(0);
            _config.Callback.OnPopupClosed();
        }

        private void UpdateMessages()
        {
            // Stopping first keeps a slow fetch from overlapping the next tick; the finally block
            // restarts the timer once the result has been applied.
            _timer.Stop();
            Task.Factory.StartNew(() => GetMessages())
                .ContinueWith((Task<List<MessageData>> task) =>
                {
                    try
                    {
                        // The continuation runs on a pool thread, so UI-bound state is changed
                        // through a synchronous Invoke on the popup's dispatcher. GetMessages
                        // catches its own failures, so task.Result is always a list, either fresh
                        // or the current cache.
                        _popup.Dispatcher.Invoke((Action)delegate
                        {
                            _config.Callback.OnMessagesUpdated(task.Result.Count(m => !m.Read));
                            CacheMessages(task.Result);
                            _popupVm.MessageCollection.Clear();
                            task.Result.ForEach(m => _popupVm.MessageCollection.Add(m));
                        });
                    }
                    finally
                    {
                        _timer.Start();
                    }
                });
        }

        /// <summary>
        /// A new client is created on every call. Each asset's Content is parsed as one JSON
        /// Message and then copied into MessageData together with its links. Read flags are carried
        /// over from the cache by UniqueId. On any exception the current cached list is returned
        /// instead, so callers always get a list.
        /// </summary>
        private List<MessageData> GetMessages()
        {
            var messages = new List<MessageData>();

            try
            {
                var assetConfig = new AssetConfig(_config.AssetUrl);
                _assetClient = new AssetClient(assetConfig, false); //Calls web service
                List<Asset> assets =
                    _assetClient.GetAssetsInCollection(
                        _config.AssetCollectionName);

                List<Message> list = new List<MessageGrabber.Message>();
                // Dates are parsed with a fixed MM/dd/yyyy HH:mm:ss pattern and the en-US culture,
                // so parsing gives the same result on machines with other regional settings.
                assets.ForEach(a => list.Add(JsonConvert.DeserializeObject<Message>(a.Content,
                                                  new IsoDateTimeConverter { DateTimeFormat = "MM/dd/yyyy HH:mm:ss", Culture = new System.Globalization.CultureInfo("en-US") })));
                var messagesData = new List<MessageData>();
                // Split out the link JSON objects into MessageGrabber.Link's, and then convert them to our own Link's
                list.ForEach(
                    m =>
                    {
                        var links = new List<Link>();
                        m.Links.ForEach(l =>
                                                                     links.Add(
                                                                         new Link()
                                                                         {
                                                                             Text = l.Text,
                                                                             Url = l.Url,
                                                                             StartIndex = l.StartIndex,
                                                                             StopIndex = l.StopIndex
                                                                         })
                                                             );
                        messagesData.Add(new MessageData()
                        {
                            UniqueId = m.UniqueId,
                            Text = m.Text,
                            Timestamp = m.CreationTime,
                            Avatar = m.Avatar,
                            Links = links,
                            Username = m.Username,
                            Handle = m.Handle,
                            Read = false
                        });
                    });
                // Only the five newest by timestamp survive; with eight assets the three oldest
                // are dropped, and they leave the cache file at the next CacheMessages call.
                messagesData = messagesData.OrderByDescending(m => m.Timestamp).Take(5).ToList();
                lock (_cachedMessagesLock)
                {
                    // Messages that match a cached UniqueId inherit its Read flag; new ones stay
                    // unread; cached messages no longer among the newest five are discarded.
                    foreach (var cachedMessage in CachedMessages)
                    {
                        var matchingMessage =
                                                                            messagesData.Find(
                                                                                m => m.UniqueId == cachedMessage.UniqueId);
                        if (matchingMessage != null)
                            matchingMessage.Read = cachedMessage.Read;
                    }
                }
                messages = messagesData;
            }
            catch (Exception e)
            {
                Trace.WriteLine(
                    string.Format("An exception occurred while retrieving assets from the Asset Service : {0}", e.Message));
                // Even when the fetch fails, the avatar is refreshed from whatever file is on
                // disk.
                SetAvatar();
                messages = CachedMessages;
            }
            finally
            {
                // Update user/account/avatar even if messages fail to download.
                if (messages.Any())
                {
                    // Profile fields come from the first message, the newest on success. These
                    // calls run on the fetch thread and marshal to the UI themselves, and
                    // UpdateAvatar downloads a file here.
                    UpdateUsername(messages[0].Username);
                    UpdateHandle(messages[0].Handle);
                    UpdateAvatar(messages[0].Avatar);
                }
            }
            return messages;
        }

        /// <summary>
        /// If the cache file holds invalid JSON, the method returns early: CachedMessages keeps its
        /// current contents and no unread count is reported. If there is no file, the count of the
        /// existing cache is reported, which is zero at startup.
        /// </summary>
        private void LoadCachedMessages()
        {
            lock (_cachedMessagesLock)
            {
                if (File.Exists(_config.NotificationCachePath))
                {
                    var notificationsCache = File.ReadAllText(_config.NotificationCachePath);
                    try
                    {
                        CachedMessages = JsonConvert.DeserializeObject<List<MessageData>>(notificationsCache);
                    }
                    catch (JsonException)
                    {
                        return;
                    }
                    _popupVm.MessageCollection.Clear();
                    CachedMessages.ForEach(m => _popupVm.MessageCollection.Add(m));
                }
                _config.Callback.OnMessagesUpdated(CachedMessages.Count(m => !m.Read));
            }
        }

        private void CacheMessages(List<MessageData> messages)
        {
            lock (_cachedMessagesLock)
            {
                // The given list becomes the in-memory cache itself, so later Read changes to its
                // items are seen by both the popup and the next save.
                CachedMessages = messages;
                if (!File.Exists(_config.NotificationCachePath))
                {
                    File.Create(_config.NotificationCachePath).Close();
                }

                var notificationsCache = JsonConvert.SerializeObject(CachedMessages, Formatting.Indented);
                File.WriteAllText(_config.NotificationCachePath, notificationsCache);
            }
        }

        /// <summary>
        /// Any existing avatar is first moved aside to TempCachedAvatarPath and then downloaded
        /// again. If the download fails with one of the three caught exception types, any partial
        /// file is deleted and the backup is moved back. The temp copy is removed in every path
        /// that reaches the end, and SetAvatar shows the result.
        /// </summary>
        private void UpdateAvatar(string avatarUrl)
        {
            var failed = false;

            // We don't want a case where there is no avatar because the request failed.
            if (File.Exists(_config.CachedAvatarPath))
            {
                File.Copy(_config.CachedAvatarPath, _config.TempCachedAvatarPath, true);
                File.Delete(_config.CachedAvatarPath);
            }

            try
            {
                var client = new WebClient();
                client.DownloadFile(avatarUrl, _config.CachedAvatarPath);
            }
            catch (ArgumentNullException)
            {
                failed = true;
            }
            catch (WebException)
            {
                failed = true;
            }
            catch (NotSupportedException)
            {
                failed = true;
            }
            if (failed)
            {
                if (File.Exists(_config.CachedAvatarPath))
                { File.Delete(_config.CachedAvatarPath); }
                if (File.Exists(_config.TempCachedAvatarPath))
                { File.Move(_config.TempCachedAvatarPath, _config.CachedAvatarPath); }
            }

            if (File.Exists(_config.TempCachedAvatarPath))
            { File.Delete(_config.TempCachedAvatarPath); } // cleanup always

            SetAvatar();
        }

        private void SetAvatar()
        {
            // The cached download is preferred, then the packaged default. Passing null leaves the
            // view model's current Avatar unchanged, because its SetAvatar ignores null.
            if (!String.IsNullOrEmpty(_config.CachedAvatarPath) && File.Exists(_config.CachedAvatarPath))
            {
                _popup.Dispatcher.Invoke((Action)(() => PopupVm.SetAvatar(_config.CachedAvatarPath)));
            }
            else if (File.Exists(_config.DefaultAvatarPath))
            {
                _popup.Dispatcher.Invoke((Action)(() => PopupVm.SetAvatar(_config.DefaultAvatarPath)));
            }
            else
            {
                _popup.Dispatcher.Invoke((Action)(() => PopupVm.SetAvatar(null)));  // left in case decided not to package default avatar.
            }
        }

        private void UpdateUsername(string username)
        {
            // Invoke is needed because this is called from the background fetch thread.
            _popup.Dispatcher.Invoke((Action)(() => PopupVm.DisplayName = username));
        }

        private void UpdateHandle(string handle)
        {
            _popup.Dispatcher.Invoke((Action)(() => PopupVm.AccountHandle = handle));
        }
    }
    #endregion
}
