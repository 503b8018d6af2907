/*
 * Code-behind for the TimelineSnaplines user control, which only loads the layout declared in its
 * markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.EditorUI.TimelineUI
{
    public partial class TimelineSnaplines : UserControl
    {
        public TimelineSnaplines()
        {
            // Builds the visual tree from the matching XAML.
            InitializeComponent();
        }
    }
}
