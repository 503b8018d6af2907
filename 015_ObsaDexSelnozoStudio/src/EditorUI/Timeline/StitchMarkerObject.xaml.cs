/*
 * Code-behind for the StitchObject user control, which only loads the layout declared in its
 * markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
    public partial class StitchObject : UserControl
    {
        public StitchObject()
        {
            // Builds the visual tree from the matching XAML.
            InitializeComponent();
        }
    }
}
