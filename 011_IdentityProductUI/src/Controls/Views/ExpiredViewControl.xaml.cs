namespace Identity.Product.UI.Controls.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for ExpiredViewControl.xaml
    /// </summary>
    public partial class ExpiredViewControl 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpiredViewControl"/> class.
        /// </summary>
        public ExpiredViewControl()
        {
            // The view has no code-behind logic; the unlock button and help text come from markup
            // alone.
            this.InitializeComponent();
        }
    }
}
