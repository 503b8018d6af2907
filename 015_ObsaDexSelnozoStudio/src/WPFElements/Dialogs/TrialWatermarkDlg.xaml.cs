/*
 * Asks the user how to produce output during a trial: with a watermark, without one after a
 * license key check, or not at all. When the view model reports a connection, the constructor
 * loads the given URL into the browser. Otherwise it shows the offline grid instead, and in both
 * cases it reports the matching tracking events through the callback. The button and Escape
 * handlers set the result before closing, and callers read it with GetResult once the window has
 * closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using WPFElementsRes.Properties;

namespace WPFElements.Dialogs
{
    public partial class TrialWatermarkDlg : Window
    {
        private readonly ITrialWatermarkDlgCallback _TrialWatermarkDlgCallback = null;
        private readonly string _redirectUrl = null;
        private TrialWatermarkDlgResult _Result;
        private TrialWatermarkDlgViewModel _ViewModel;

        public TrialWatermarkDlg(string redirectUrl, ITrialWatermarkDlgCallback trialWatermarkDlgCallback)
        {
            InitializeComponent();

            _TrialWatermarkDlgCallback = trialWatermarkDlgCallback;
            _redirectUrl = redirectUrl;

            // The result starts as cancel, so it also reads as cancel if the window is closed in a
            // way that sets nothing, such as the title bar button.
            _Result = TrialWatermarkDlgResult.CancelProduction;

            _ViewModel = new TrialWatermarkDlgViewModel();
            DataContext = _ViewModel;

            // also need way to close window when pressing escape
            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(CloseWindowOnEscape);

            //Always signal the dialog open count, TBQ 41
            SignalTrackerbirdEvent(TrialWatermarkTrackerbirdEvent.DlgOpenCount);

            if (_ViewModel.IsConnectionAvailable())
            {
                // new Uri throws a UriFormatException if the redirect URL is not a valid absolute
                // URI.
                TrialWatermarkWebBrowser.Source = new Uri(_redirectUrl);

                //signal Trackerbird event, TBQ 42 
                SignalTrackerbirdEvent(TrialWatermarkTrackerbirdEvent.DlgOpenOnline);
            }
            else
            {
                OfflineGrid.Visibility = Visibility.Visible;
                TrialWatermarkWebBrowser.Visibility = Visibility.Hidden;

                SignalTrackerbirdEvent(TrialWatermarkTrackerbirdEvent.DlgOpenOffline);
            }
        }

        public TrialWatermarkDlgResult GetResult()
        {
            return _Result;
        }

        private void CloseWindowOnEscape(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                _Result = TrialWatermarkDlgResult.CancelProduction;
                this.Close();
            }
        }

        private void CloseButton_Clicked(object sender, RoutedEventArgs e)
        {
            _Result = TrialWatermarkDlgResult.CancelProduction;
            this.Close();
        }

        private void ProduceWithoutWatermark_Clicked(object sender, RoutedEventArgs e)
        {
            // validate license key before we produce without watermark
            if (_TrialWatermarkDlgCallback.ValidateLicenseKey(_ViewModel.LicenseKey))
            {
                // This result is set only for a key the callback accepts; a rejected key shows a
                // message and leaves the window open for another try.
                _Result = TrialWatermarkDlgResult.ProduceWithoutWatermark;

                this.Close();
            }
            else
            {
                MessageBox.Show(WPFElementsRes.Properties.Resources.IDS_TrialWatermark_Key_Entered_Is_Not_Valid);
            }
        }

        private void ProduceWithWatermark_Clicked(object sender, RoutedEventArgs e)
        {
            _Result = TrialWatermarkDlgResult.ProduceWithWatermark;

            this.Close();
        }

        /// <summary>
        /// Every tracking event passes through this forwarder, so the callback must be non-null
        /// before the constructor sends its first event.
        /// </summary>
        private void SignalTrackerbirdEvent( TrialWatermarkTrackerbirdEvent tbevent )
        {
            _TrialWatermarkDlgCallback.SignalTrackerbirdEvent( tbevent );
        }
    }
}
