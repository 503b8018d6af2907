/*
 * Exposes the notification popup to a COM caller that passes only strings and integers, and
 * translates them into the managed wrapper's configuration and view model. The constructor loads
 * saved settings from the registry and fills any empty service settings from its arguments. It
 * then sets the thread culture, builds the wrapper and pushes the configured colours into its
 * popup view model. SetColors later changes those colours and pushes them again. Shutdown writes
 * the settings back to the registry before shutting the wrapper down, so values supplied by the
 * caller are kept for the next start.
 */
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using InProductNotifications;

namespace TSInProductNotifications
{
    /// <summary>
    ///  Wraps the InProductNotifications dll and provides a COM callable interface that doesn't allow the managed types to escape the interface.
    /// </summary>
    public class InProductNotifcations
    {
        /// <summary>
        /// Created once in the constructor; Startup, Shutdown, ShowPopup and SetUpVM all assume it
        /// exists.
        /// </summary>
        protected InProductNotificationsWrapper m_wrapper;
        /// <summary>
        /// Registry-backed settings that the constructor, SetColors, SetUpVM and Shutdown read or
        /// update.
        /// </summary>
        protected Config _Config;

        /// <summary>
        /// Create the control but need to wait until we are about the be shown to set up the link to asset platform etc.
        /// </summary>
        public InProductNotifcations(IInProductNotificationsCallback pCallback, string strRegRoot, string strEndPoint, string strCollection, string strDataPath, string strDefaultAvatar, string strAvatar, int nLanguage, string strAcountHandle, string strDisplayName)
        {
            // Use the shared registry anyway for some settings
            string strRegpath = @"HKEY_CURRENT_USER\" + strRegRoot + @"\" + "InProductNotifications";
            // For a root of Software\Example the key becomes
            // HKEY_CURRENT_USER\Software\Example\InProductNotifications; Load runs at once so
            // stored values are known before the fallbacks below.
            _Config = new Config(strRegpath);
            _Config.Load();

            // Replace with constructor options if we didn't have the option incase POS are not saving or configurable.
            if (_Config.EndPoint == string.Empty)
            {
                // Stored registry values win, and an argument is used only when nothing non-empty
                // was stored; Shutdown then persists whichever value was chosen.
                _Config.EndPoint = strEndPoint;
            }

            if (_Config.Collection == string.Empty)
            {
                _Config.Collection = strCollection;
            }

            if (_Config.CacheLocation == string.Empty)
            {
                _Config.CacheLocation = strDataPath;
            }

            string strTempAvatarFolder = string.Empty;
            string strTempAvatarPath = string.Empty;
            if (!string.IsNullOrEmpty(strAvatar))
            {
                // For C:\Data\avatar.png the folder is C:\Data, a separator is added, and the temp
                // path becomes C:\Data\TempAvatar.png; the check avoids a doubled separator when
                // the folder is a drive root such as C:\. With no avatar, both strings stay empty.
                strTempAvatarFolder = Path.GetDirectoryName(strAvatar);
                if (!strTempAvatarFolder.EndsWith(@"\"))
                {
                    strTempAvatarFolder += @"\";
                }

                strTempAvatarPath = strTempAvatarFolder + @"TempAvatar.png";
            }

            // Set up the culture
            if (nLanguage == 1)
            {
                // Language code 1 selects German, 2 selects Japanese and any other value selects
                // English.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");    
            }
            else if (nLanguage == 2)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");    
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");    
            }
            // Formatting culture copies the UI culture; both are per-thread, so only the
            // constructing thread is affected.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;

            // Set up the wrapper
            InProductNotificationsConfig config = new InProductNotificationsConfig();
            config.AssetCollectionName = _Config.Collection;
            config.AssetUrl = _Config.EndPoint;
            config.Callback = pCallback;
            config.TempCachedAvatarPath = strTempAvatarPath;
            config.DefaultAvatarPath = strDefaultAvatar;
            config.CachedAvatarPath = strAvatar;
            config.NotificationCachePath = _Config.CacheLocation;
            config.PollPeriodMins = _Config.PollFrequency;

            // The wrapper must exist before its popup view model can take the account details and
            // colours below.
            m_wrapper = new InProductNotificationsWrapper(config);

            m_wrapper.PopupVm.AccountHandle = strAcountHandle;
            m_wrapper.PopupVm.DisplayName = strDisplayName;

            // Set up the wrapper VM to use the registry set up.
            SetUpVM();
        }

        /// <summary>
        /// Each int is split by ColorFromInt with its lowest byte as red, e.g. 0x00228E5A gives
        /// 90,142,34.
        /// </summary>
        public void SetColors(int nHeaderBackgroundColor, int nUnreadColor, int nSeparatorColor, int nBodyForegroundColor, int nBottomBarBackgroundColor, int nHeaderForegroundColor, int nListBackgroundColor)
        {
            _Config.HeaderBackgroundColor = InProductNotificationHelper.ColorFromInt(nHeaderBackgroundColor);
            _Config.UnreadColor = InProductNotificationHelper.ColorFromInt(nUnreadColor);
            _Config.SeparatorColor = InProductNotificationHelper.ColorFromInt(nSeparatorColor); 
            _Config.BodyForegroundColor = InProductNotificationHelper.ColorFromInt(nBodyForegroundColor);
            _Config.BottomBarBackgroundColor = InProductNotificationHelper.ColorFromInt(nBottomBarBackgroundColor);
            _Config.HeaderForegroundColor = InProductNotificationHelper.ColorFromInt(nHeaderForegroundColor);
            _Config.ListBackgroundColor = InProductNotificationHelper.ColorFromInt(nListBackgroundColor);

            // Only the view model is refreshed here; the new colours reach the registry when
            // Shutdown calls Persist. MessageHyperlinkColor is not an argument and keeps its
            // loaded value.
            SetUpVM();
        }

        public void Startup()
        {
            m_wrapper.Startup();
        }

        public void Shutdown()
        {
            // Persist runs first, saving any fallback settings and any colours set through
            // SetColors.
            _Config.Persist();

            m_wrapper.Shutdown();
        }

        public void ShowPopup(int xSrc, int ySrc, int wSrc, int hSrc)
        {
            m_wrapper.ShowPopup(xSrc, ySrc, wSrc, hSrc);
        }

        protected void SetUpVM()
        {
            // Copies all eight colours from the config into the popup view model; it runs after
            // construction and again after each SetColors.
            NotificationsPopupVm vm = m_wrapper.PopupVm;

            vm.HeaderBackgroundColor = _Config.HeaderBackgroundColor;
            vm.UnreadColor = _Config.UnreadColor;
            vm.SeparatorColor = _Config.SeparatorColor;
            vm. BodyForegroundColor = _Config.BodyForegroundColor;
            vm.BottomBarBackgroundColor = _Config.BottomBarBackgroundColor;
            vm.HeaderForegroundColor = _Config.HeaderForegroundColor;
            vm.ListBackgroundColor = _Config.ListBackgroundColor;
            vm.MessageHyperlinkColor = _Config.MessageHyperlinkColor;
        }
    }
}
