using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace WPFElements.Dialogs
{
    /// <summary>
    /// Interaction logic for SaveProjectTipDlg.xaml
    /// </summary>
    public partial class SaveProjectTipDlg : Window
    {
        private IProjectSaveTipDlg _pSaveTip;

        public SaveProjectTipDlg(IProjectSaveTipDlg pSaveTip, string strImagePath)
        {
            this.InitializeComponent();

            _pSaveTip = pSaveTip;

            // Bound through DataContext, so the ViewModel property reads back whatever is set
            // there.
            ViewModel = new SaveProjectTipDlgViewModel(pSaveTip);

            // strImagePath must already end with a separator and form an absolute URI, or the Uri
            // constructor throws.
            strImagePath += "ProjectFileTipDlg.png";
            Uri imageUrl = new Uri(strImagePath, UriKind.Absolute);
            this.imageProject.Source = new BitmapImage(imageUrl);

            // also need way to close window when pressing escape
            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(CloseWindowOnEscape);
        }

        public SaveProjectTipDlgViewModel ViewModel
        {
            get { return DataContext as SaveProjectTipDlgViewModel; }
            set { DataContext = value; }
        }

        public bool ShowTipAgain()
        {
            // checked means don't show tip, so value reversed...
            bool showAgain = checkNotShowAgain.IsChecked == true ? false : true;

            return showAgain;
        }

        /// <summary>
        /// Setting DialogResult closes the window, which works only when it was shown modally.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        /// <summary>
        /// Reports on every checkbox click, not only when the dialog closes.
        /// </summary>
        private void btnShowAgain_Click(object sender, RoutedEventArgs e)
        {
            _pSaveTip.OnClickedProjectShowTipAgain(ShowTipAgain());
        }

        /// <summary>
        /// <remarks>
        /// http://blogs.msdn.com/b/vsnetsetup/archive/2011/03/25/wpf-window-activation-close-vs-hide.aspx
        /// referenced this URL here
        /// </remarks>
        /// 
        /// When implementing this modeless versus modal window type implementation, 
        /// once selected the 'File > Save Project' menu item, app launched another window that was NOT in focus.
        /// Currently, only happens in the 'SaveAs' case, in 'Save' case, does not seem to have an issue. Reason it does not have an issue 
        /// on the 'Save' case probably has to do with the fact that there is no pop-up dialog to save project AS yet.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Activated(object sender, EventArgs e)
        {
            // when the window has come into focus, close it
            // or else it just sits there
            this.Close();
        }

        private void CloseWindowOnEscape(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
                this.Close();
        }
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            _pSaveTip.OnClickedProjectSaveTipHyperlink();
        }
    }
}
