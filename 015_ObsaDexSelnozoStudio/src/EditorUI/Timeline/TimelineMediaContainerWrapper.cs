/*
 * Replaces the control's content each time its DataContext changes. The content is a
 * TimelineMediaContainer only when the new context is a TimelineViewModel with UseVirtualPanel
 * off; otherwise, including when there is no such view model, it is a
 * TimelineVirtualizingMediaContainer. Every change builds a new container.
 */
using System.Windows;
using System.Windows.Controls;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
    public class TimelineMediaContainerWrapper : UserControl
    {
        public TimelineMediaContainerWrapper()
        {
            DataContextChanged += DataContextChangedHandler;
        }

        private void DataContextChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            var tvm = DataContext as TimelineViewModel;
            if (tvm == null)
            {
                Content = new TimelineVirtualizingMediaContainer();
            }
            else if (tvm.UseVirtualPanel)
            {
                Content = new TimelineVirtualizingMediaContainer();
            }
            else
            {
                Content = new TimelineMediaContainer();
            }
        }
    }
}
