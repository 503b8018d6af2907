namespace Identity.Product.UI.Controls.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for EnterKeyViewControl.xaml
    /// </summary>
    public partial class EnterKeyViewControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnterKeyViewControl"/> class.
        /// </summary>
        public EnterKeyViewControl()
        {
            // The view has no code-behind logic; its two text blocks are filled from markup alone.
            this.InitializeComponent();
        }
    }
}
