/*
 * View model for the notifications popup. It holds the message list and its empty or non-empty
 * state, the profile fields, the styling colours and the popup geometry. UpdatePopupPosition fits
 * a PopupWidth by PopupHeight rectangle below or above SourceRect inside the monitor working area.
 * Assigning TargetRect then derives the DPI-scaled offsets and the three points of the arrow
 * pointing back at the source. A one-second timer re-raises the TimeStamp change notification on
 * every message so relative times refresh, and ShowMoreCommand forwards to Callback.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace InProductNotifications
{
    public class NotificationsPopupVm : VmBase
    {
        //timer to update relative time stamps
        private static readonly DispatcherTimer _timer = new DispatcherTimer();

        private ObservableCollection<MessageData> _messageCollection;
        /// <summary>
        /// Only the constructor assigns the collection, setting the initial ListState from its
        /// count; later changes update ListState through MessageCollectionChanged.
        /// </summary>
        public ObservableCollection<MessageData> MessageCollection
        {
            get { return _messageCollection; }
            private set
            {
                _messageCollection = value;
                OnPropertyChanged("MessageCollection");
                ListState = _messageCollection.Count > 0 ? ListState.NotEmpty : ListState.Empty;
            }
        }

        #region Popup properties
        private double _popupWidth;
        public double PopupWidth
        {
            get { return _popupWidth; }
            set { _popupWidth = value; OnPropertyChanged("PopupWidth"); }
        }

        private double _popupHeight;
        public double PopupHeight
        {
            get { return _popupHeight; }
            set { _popupHeight = value; OnPropertyChanged("PopupHeight"); }
        }

        private Rect _sourceRect;
        public Rect SourceRect
        {
            get { return _sourceRect; }
            // Raises no change notification; it is only read by UpdatePopupPosition, the
            // TargetRect setter and WorkingRect.
            set { _sourceRect = value; } //in fullscreen we don't care about scaling these dimensions
        }

        public Rect WorkingRect
        {
            get
            {
                // Recomputed on every get, so each reference in the positioning code queries the
                // monitor again for the current SourceRect.
                var workingRect = NativeMethods.GetMonitorRectFromRect(SourceRect);
                return workingRect;
            }
        }

        private Rect _targetRect;
        /// <summary>
        /// Worked example at scale 1: SourceRect left 500 and width 40, TargetRect left 400 and
        /// width 300, working area starting at 0. Then middle is 20, adjust is 100 and percent is
        /// 120. It is not offscreen and not at the edge, and the clamp to 10..290 keeps 120. A
        /// popup above gets arrow points (110,0), (120,10) and (130,0).
        /// </summary>
        public Rect TargetRect
        {
            get { return _targetRect; }
            set
            {
                _targetRect = value;
                double scale, dpi;
                DPIHelper.GetDPIScale(out scale, out dpi);
                // Offsets are multiplied by the first value from GetDPIScale; with a scale of 1.5,
                // a TargetRect.X of 400 gives an XOffset of 600.
                XOffset = TargetRect.X * scale;
                YOffset = TargetRect.Y * scale;

                //what percentage across is the best arrow center point, initially at center of SourceRect
                var middle = SourceRect.Width / 2;
                var adjust = SourceRect.Left - TargetRect.Left;
                // percent is the x of the arrow tip, measured from TargetRect's left edge in
                // unscaled units: the source's centre shifted by how far the source starts right
                // of the popup.
                double percent = (middle + adjust);

                //make sure the arrow isn't too close to the top. Top offscreen when full screen
                if (percent + TargetRect.Left < WorkingRect.Left)
                {
                    percent = 10;
                }

                //adjust for border width (scaled)
                if (TargetRect.Left == WorkingRect.Left)
                {
                    // When the popup is pinned to the working area's left edge, the tip moves left
                    // by 8/scale, which is 4 at scale 2.
                    percent -= 8 / scale;
                }

                //adjust because TargetRect is scaled; center is at 50% but isn't, we don't need to keep the arrow fully visible.
                percent = Math.Min(percent, (TargetRect.Width - 10));
                percent = Math.Max(percent, 10);

                //scale
                percent *= scale;

                //get the proper triangle path coords
                Point a, b, c;
                // A popup above the source gets its base at y=0 and its tip at y=10, pointing down
                // toward the source; a popup below gets the mirror image. LocationState tells the
                // view which layout is in use.
                if (TargetRect.Top < SourceRect.Top)
                {
                    a = new Point(percent - 10, 0);
                    b = new Point(percent, 10);
                    c = new Point(percent + 10, 0);
                    LocationState = LocationState.PopupAbove;
                }
                else
                {
                    a = new Point(percent - 10, 10);
                    b = new Point(percent, 0);
                    c = new Point(percent + 10, 10);
                    LocationState = LocationState.PopupBelow;
                }
                ArrowPoints = new PointCollection { a, b, c };
            }
        }

        private double _xOffset;
        public double XOffset
        {
            get { return _xOffset; }
            set { _xOffset = value; OnPropertyChanged("XOffset"); }
        }

        private double _yOffset;
        public double YOffset
        {
            get { return _yOffset; }
            set { _yOffset = value; OnPropertyChanged("YOffset"); }
        }

        private PointCollection _arrowPoints;
        public PointCollection ArrowPoints
        {
            get { return _arrowPoints; }
            set { _arrowPoints = value; OnPropertyChanged("ArrowPoints"); }
        }
        #endregion

        #region Methods

        public NotificationsPopupVm()
        {
            MessageCollection = new ObservableCollection<MessageData>();

            //Styling colors
            HeaderBackgroundColor =  Color.FromRgb(  73, 107, 166);
            UnreadColor =            Color.FromRgb( 124, 172, 255);
            ListBackgroundColor =    Color.FromRgb(  61,  61,  61);
            BottomBarBackgroundColor=Color.FromRgb(  51,  51,  51);
            SeparatorColor =         Color.FromRgb(  85,  85,  85);
            HeaderForegroundColor =  Color.FromRgb( 255, 255, 255);
            BodyForegroundColor =    Color.FromRgb( 255, 255, 255);
            MessageHyperlinkColor =  Color.FromRgb( 255, 255, 255);

            //Profile section
            DisplayName = "Example Hints";
            AccountHandle = "@examplehints";
            // Passing null leaves Avatar unset until a real file is supplied.
            SetAvatar(null);

            MessageCollection.CollectionChanged += MessageCollectionChanged;
            //uptime stamps thingy
            _timer.Interval = TimeSpan.FromSeconds(1);
            // Re-raising TimeStamp on every message each second makes bindings read the value
            // again, so relative times keep updating.
            _timer.Tick += (s, e) => { foreach (var message in MessageCollection) { message.OnPropertyChanged("TimeStamp"); } };
            _timer.Start();
        }

        ~NotificationsPopupVm()
        {
            _timer.Stop();
        }


        /// <summary>
        /// Both ActualWidth and ActualHeight are divided by the first DPI value, so at scale 1.5 an
        /// ActualWidth of 450 becomes a PopupWidth of 300; the popup is then repositioned for its
        /// new size.
        /// </summary>
        public void UpdatePopupSize(FrameworkElement rootObj)
        {
            if (rootObj != null)
            {
                // internally, the size values are scaled by the current DPI.
                // we need to un-scale when we set our width and height:
                double xDPIScale, yDPIScale;
                DPIHelper.GetDPIScale(out xDPIScale, out yDPIScale);
                PopupWidth = (rootObj.ActualWidth / xDPIScale);
                PopupHeight = (rootObj.ActualHeight / xDPIScale);
                UpdatePopupPosition();
            }
        }

        /// <summary>
        /// Worked example: SourceRect (500,0,40,30), popup 300 by 400, working area 1920 by 1040.
        /// The centre is 520, left is 370 and top is 30. 430 fits under 1040 and 670 under 1920,
        /// giving a target of (370,30,300,400). A source whose bottom is 1030 and top 1000 would
        /// instead get top 600, above it.
        /// </summary>
        public void UpdatePopupPosition()
        {
            //The center of the Rectangle
            var right = SourceRect.Left + SourceRect.Width / 2;
            //draw the popup down the middle of the center of the Rectangle
            var left = right - PopupWidth / 2;

            //if offscreen to left, indent more. Kind of works for screen sizes we care about but covering bases in case of 'small' sizings.
            if (left < WorkingRect.Left)
            {
                // The left clamp runs before the right-edge check, so a popup wider than the
                // working area ends up aligned by the right rule.
                left = Math.Max(left, WorkingRect.Left);
            }

            double top = SourceRect.Bottom;
            //if the popup would draw below working area decide to draw above instead
            if (top + PopupHeight > WorkingRect.Bottom)
            {
                top = SourceRect.Top - PopupHeight;
            }

            //if offscreen to right, indent more
            if (left + PopupWidth > WorkingRect.Right)
            {
                // Pulling back from the right edge leaves a 10-unit gap.
                left = WorkingRect.Right - PopupWidth - 10;
            }

            //if offscreen to top, at least try to stay on screen
            if (top < WorkingRect.Top)
            {
                top = WorkingRect.Top;
            }

            var targetRect = new Rect(left, top, PopupWidth, PopupHeight);
            TargetRect = targetRect;
        }
        #endregion


        #region states
        private ListState _listState;
        public ListState ListState
        {
            get { return _listState; }
            set { _listState = value; OnPropertyChanged("ListState"); }
        }

        private LocationState _locationState;
        public LocationState LocationState
        {
            get { return _locationState; }
            set { _locationState = value; OnPropertyChanged("LocationState"); }
        }
        #endregion

        #region Styling
        private Color _messageHyperlinkColor;
        public Color MessageHyperlinkColor
        {
            get { return _messageHyperlinkColor; }
            set { _messageHyperlinkColor = value; OnPropertyChanged("MessageHyperlinkColor"); }
        }

        private Color _headerBackgroundColor;
        public Color HeaderBackgroundColor
        {
            get { return _headerBackgroundColor; }
            set { _headerBackgroundColor = value; OnPropertyChanged("HeaderBackgroundColor"); }
        }

        private Color _unreadColor;
        public Color UnreadColor
        {
            get { return _unreadColor; }
            set { _unreadColor = value; OnPropertyChanged("UnreadColor"); }
        }

        private Color _listBackgroundColor;
        public Color ListBackgroundColor
        {
            get { return _listBackgroundColor; }
            set { _listBackgroundColor = value; OnPropertyChanged("ListBackgroundColor"); }
        }

        private Color _bottomBarBackgroundColor;
        public Color BottomBarBackgroundColor
        {
            get { return _bottomBarBackgroundColor; }
            set { _bottomBarBackgroundColor = value; OnPropertyChanged("BottomBarBackgroundColor"); }
        }

        private Color _separatorColor;
        public Color SeparatorColor
        {
            get { return _separatorColor; }
            set { _separatorColor = value; OnPropertyChanged("SeparatorColor"); }
        }

        private Color _headerForegroundColor;
        public Color HeaderForegroundColor
        {
            get { return _headerForegroundColor; }
            set { _headerForegroundColor = value; OnPropertyChanged("HeaderForegroundColor"); }
        }

        private Color _bodyForegroundColor;
        public Color BodyForegroundColor
        {
            get { return _bodyForegroundColor; }
            set { _bodyForegroundColor = value; OnPropertyChanged("BodyForegroundColor"); }
        }
        #endregion
        #region Profile section
        private ImageSource _avatar;
        public ImageSource Avatar
        {
            get { return _avatar; }
            set
            {
                _avatar = value;
                OnPropertyChanged("Avatar");
            }
        }

        private string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        private string _accountHandle;
        public string AccountHandle
        {
            get
            {
                return _accountHandle;
            }
            set
            {
                _accountHandle = value;
                OnPropertyChanged("AccountHandle");
                // The URL properties are derived from the handle, so each change to it also raises
                // their notifications.
                OnPropertyChanged("UserProfileUrl");
                OnPropertyChanged("FollowUrl");
                OnPropertyChanged("ShowAllUrl");
            }
        }

        public string HandleWithoutAtSymbol
        {
            get
            {
                var account = AccountHandle;
                if (account.StartsWith("@"))
                {
                    account = account.Substring(1);
                }
                return account;
            }
        }
        /// <summary>
        /// Both links embed the handle without its "@" prefix.
        /// </summary>
        public string FollowUrl
        {
            get
            {
                return string.Format("https://twitter.com/intent/user?screen_name={0}", HandleWithoutAtSymbol);
            }
        }
        public string UserProfileUrl
        {
            get
            {
                return string.Format("https://twitter.com/{0}", HandleWithoutAtSymbol);
            }
        }
        #endregion


        #region Commands
        private ICommand _showMoreCommand;
        public ICommand ShowMoreCommand
        {
            // Created once on first get; the second delegate reports whether Callback is set, and
            // the first forwards the click to it.
            get { return _showMoreCommand ?? (_showMoreCommand = new RelayCommand(obj => { Callback.OnClickShowMoreBtn(); }, obj => Callback != null)); }
        }
        #endregion

        public IInProductNotificationsCallback Callback
        {
            get; set;
        }

        #region Helpers
        /// <summary>
        /// Add gives NewItems and no OldItems, so the state becomes NotEmpty. Clear raises Reset
        /// with both null and Remove has no NewItems, so both fall through to the count check. The
        /// wrapper's Clear followed by Adds therefore goes Empty, then NotEmpty on the first Add.
        /// </summary>
        private void MessageCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null && e.NewItems != null)
            {
                if (e.OldItems.Count < 1 && e.NewItems.Count > 0)
                    ListState = ListState.NotEmpty;
                if (e.OldItems.Count > 0 && e.NewItems.Count < 0)
                    ListState = ListState.Empty;
            }
            //if we are told something was added, we have something
            else if (e.NewItems != null)
            {
                ListState = e.NewItems.Count > 0 ? ListState.NotEmpty : ListState.Empty;
            }
            else
            {
                //if we are told something was removed, check whether anything is left.
                ListState = MessageCollection.Count > 0 ? ListState.NotEmpty : ListState.Empty;
            }
        }

        /// <summary>
        /// Null is ignored and the current Avatar is kept. OnLoad reads the whole file during
        /// EndInit, so no handle stays open while the wrapper deletes or replaces the avatar file.
        /// IgnoreImageCache makes a new download at the same path get read again. new Uri needs an
        /// absolute path and throws UriFormatException for a relative one.
        /// </summary>
        public void SetAvatar(string avatarFile)
        {
            if (avatarFile != null)
            {
                var avatarImage = new BitmapImage();
                avatarImage.BeginInit();
                avatarImage.CacheOption = BitmapCacheOption.OnLoad;
                avatarImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                avatarImage.UriSource = new Uri(avatarFile);
                avatarImage.EndInit();
                Avatar = avatarImage;
            }
        }
        #endregion
    }
}
