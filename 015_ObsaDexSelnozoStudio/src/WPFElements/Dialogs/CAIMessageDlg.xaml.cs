/*
 * Shows a message window. Its enter-key button closes the window with a true dialog result, and
 * its help button forwards the click to the gate object passed to the constructor.
 */
using System.Windows;
using System.Windows.Controls;

using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace WPFElements.Dialogs
{
    /// <summary>
    /// Interaction logic for CAIMessageDlg.xaml
    /// </summary>
    public partial class CAIMessageDlg : Window
    {
        private readonly ICAIMessageDlg _CAIMessageDlgGate = null;


        public CAIMessageDlg(ICAIMessageDlg CAIMessageDlgGate)
        {
            InitializeComponent();

            _CAIMessageDlgGate = CAIMessageDlgGate;
        }

        private void EnterKey_Clicked(object sender, RoutedEventArgs e)
        {
            // This makes ShowDialog return true, and it throws if the window was not opened with
            // ShowDialog.
            DialogResult = true;
            Close();
        }

        private void GetHelp_Clicked(object sender, RoutedEventArgs e)
        {
            _CAIMessageDlgGate.OnGetHelpClicked();
        }
    }
}
