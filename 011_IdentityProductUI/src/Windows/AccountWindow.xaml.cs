using System.Windows.Input;
using Identity.Product.UI.ViewModel;

namespace Identity.Product.UI.Windows
{
    /// <summary>
    /// Interaction logic for AccountWindow.xaml
    /// </summary>
    public partial class AccountWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccountWindow"/> class.
        /// </summary>
        public AccountWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the view model for this window.
        /// </summary>
        private ProfileViewModel ViewModel
        {
            // Throws if the DataContext is not a ProfileViewModel, so the window must be given one
            // before sign-out is used.
            get { return (ProfileViewModel)DataContext; }
        }

        /// <summary>
        /// Allow the window to be dragged, since ours has no chrome.
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">arguments</param>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is down; calling it for other buttons
            // throws.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Allow the window to be closed with the Esc key.
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">arguments</param>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Preview handling catches Escape before child controls can handle it, so it closes
            // the window from anywhere inside.
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Lets the bound command always execute.
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">arguments</param>
        private void CanAlwaysExecuteCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            // Marking it handled stops the query from routing further, so no outer handler can
            // disable the close command.
            e.Handled = true;
        }

        /// <summary>
        /// Close the window.
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">arguments</param>
        private void CloseCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Sign user out.
        /// </summary>
        /// <param name="sender">source object</param>
        /// <param name="e">arguments</param>
        private void OnSignOutClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The window closes only if the sign-out command runs; Close follows Execute so the
            // sign-out request is issued first.
            if (ViewModel.SignOutCommand.CanExecute(null))
            {
                ViewModel.SignOutCommand.Execute(null);
                Close();
            }
        }
    }

    /// <summary>
    /// Static class contain <see cref="ICommand"/> properties.
    /// </summary>
    public static class AccountWindowCommands
    {
        /// <summary>
        /// Gets the CloseCommand.
        /// </summary>
        public static readonly ICommand CloseCommand =
            new RoutedUICommand(string.Empty, "closecmd", typeof(AccountWindowCommands));
    }
}
