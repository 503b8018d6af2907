/*
 * Closes the Popup it is attached to on the conditions selected by the PopupClose flags: a mouse
 * down on the popup, a click on a hyperlink inside it, a timer that starts when the popup opens,
 * or focus leaving its placement target. OnAttached reads the flags, TimerSeconds and
 * PlacementTarget once and wires the handlers at that point, so values set after attaching have no
 * effect. Each handler that closes the popup does so by setting IsOpen to false.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using Microsoft.Expression.Interactivity;

using ObsaDex.SelnozoStudio.ExtensionMethods;
using ObsaDex.SelnozoStudio.EditorUI.Timeline;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    class PopupCloseBehavior : Behavior<Popup>
    {
        /// <summary>
        /// Cached AssociatedObject, set in OnAttached; every handler closes the popup through it.
        /// </summary>
        private Popup _attachedElement;
        private DispatcherTimer _timer;
        /// <summary>
        /// PlacementTarget as it was at attach time; a target assigned later is not watched.
        /// </summary>
        private UIElement _placementTarget;

        public PopupCloseType PopupClose
        {
            get { return (PopupCloseType) GetValue(PopupCloseProperty); }
            set { SetValue(PopupCloseProperty, value); }
        }
        /// <summary>
        /// Holds flags that OnAttached tests one at a time with a bitwise mask.
        /// </summary>
        public static readonly DependencyProperty PopupCloseProperty =
            DependencyProperty.RegisterAttached("PopupClose", typeof(PopupCloseType), typeof(PopupCloseBehavior),
                                                new PropertyMetadata(PopupCloseType.Default));

        public double TimerSeconds
        {
            get { return (double)GetValue(TimerSecondsProperty); }
            set { SetValue(TimerSecondsProperty, value); }
        }
        /// <summary>
        /// Seconds before the timer closes the popup, 10 by default; it is read only when the timer
        /// is created.
        /// </summary>
        public static readonly DependencyProperty TimerSecondsProperty =
            DependencyProperty.RegisterAttached("TimerSeconds", typeof(double), typeof(PopupCloseBehavior),
                                                new PropertyMetadata(10.0));

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _placementTarget = _attachedElement.PlacementTarget;
            // Each check masks a single flag, so several close conditions can be active together.
            if ((PopupClose & PopupCloseType.OnClick) == PopupCloseType.OnClick)
            {
                _attachedElement.MouseDown += OnClosePopup;
            }
            if ((PopupClose & PopupCloseType.OnHyperlinkClick) == PopupCloseType.OnHyperlinkClick)
            {
                // Only the hyperlink that FindChildInLogicalTree returns is hooked, and only if it
                // exists at attach time.
                var hl = _attachedElement.FindChildInLogicalTree<System.Windows.Documents.Hyperlink>();
                if (hl != null)
                {
                    hl.Click += OnClosePopup;
                }
            }
            if ((PopupClose & PopupCloseType.OnTimer) == PopupCloseType.OnTimer)
            {
                _attachedElement.Opened += PopupOpened;
                // The timer is created here but not started; PopupOpened starts it.
                _timer = new DispatcherTimer {Interval = TimeSpan.FromSeconds(TimerSeconds)};
                _timer.Tick += timer_Tick;
            }
            if ((PopupClose & PopupCloseType.OnTargetFocusLost) == PopupCloseType.OnTargetFocusLost)
            {
                // A ComboBox target gets a guarded handler on both focus events, which keeps this
                // popup open while the ComboBox's own dropdown is open.
                if (_placementTarget is System.Windows.Controls.ComboBox)
                {
                    _placementTarget.LostFocus += OnComboBoxLostFocus;
                    _placementTarget.LostKeyboardFocus += OnComboBoxLostFocus;
                }
                else if (_placementTarget != null)
                {
                    _placementTarget.LostFocus += OnClosePopup;
                    _placementTarget.LostKeyboardFocus += OnClosePopup;
                }
            }
        }

        private void OnClosePopup(object sender, RoutedEventArgs e)
        {
            _attachedElement.IsOpen = false;
        }

        /// <summary>
        /// Stop followed by Start restarts the countdown, so reopening the popup gives it the full
        /// interval again.
        /// </summary>
        void PopupOpened(object sender, EventArgs e)
        {
            _timer.Stop();
            _timer.Start();
        }

        /// <summary>
        /// Stopping after the first tick means the timer closes the popup once per opening instead
        /// of on every interval.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            _attachedElement.IsOpen = false;
            _timer.Stop();
        }

        /// <summary>
        /// Looks for the ComboBox template part named PART_Popup in its visual tree; returns false
        /// when the target is not a ComboBox, the part is absent, or the part is closed.
        /// </summary>
        private bool IsComboBoxPopupMenuOpen()
        {
            if (!(_placementTarget is System.Windows.Controls.ComboBox))
            {
                return false;
            }

            var popup = _placementTarget.FindChildInVisualTree<Popup>(child => (child as Popup).Name == "PART_Popup");
            if (popup == null)
            {
                return false;
            }
            if (popup.IsOpen)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ignores the event when this popup is already closed, and leaves it open while the
        /// ComboBox dropdown is open.
        /// </summary>
        private void OnComboBoxLostFocus(object sender, RoutedEventArgs e)
        {
            if (!_attachedElement.IsOpen || !(_placementTarget is System.Windows.Controls.ComboBox))
            {
                return;
            }
            if (IsComboBoxPopupMenuOpen())
            {
                return;
            }

            _attachedElement.IsOpen = false;
        }
    }
}
