/*
 * An ItemsControl subclass whose look and item templates come entirely from its paired XAML
 * markup.
 */
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
    /// <summary>
    /// Interaction logic for GroupThumbnail.xaml
    /// </summary>
    public partial class GroupThumbnail : ItemsControl
    {
        public GroupThumbnail()
        {
            // Loads the XAML-defined content; skipping this call would leave the control without
            // its markup.
            InitializeComponent();
        }
    }
}
