using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace InProductNotifications
{
    /// <summary>
    /// The notifications popup: profile header, message list and show-more bar, bound to its view
    /// model.
    /// </summary>
    public partial class NotificationsPopup
    {
        private readonly NotificationsPopupVm _vm;

        public NotificationsPopup(NotificationsPopupVm vm)
        {
            InitializeComponent();
            _vm = vm;
            DataContext = vm;
        }

        private void RootSizeChanged(object sender, SizeChangedEventArgs e)
        {
            _vm.UpdatePopupSize(Root);
        }

        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }
    }
}
