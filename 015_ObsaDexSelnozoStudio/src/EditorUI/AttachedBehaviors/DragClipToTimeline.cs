using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// Drops clip payloads onto whichever track row lies under the mouse.
    /// </summary>
    class DragClipToTimeline : DragToTimeline<ItemsControl>
    {
        #region Private methods

        /// <summary>
        /// Walks the item containers and returns the first one whose bounds contain the mouse.
        /// Returns null when no row is hit or a container has not been generated yet.
        /// </summary>
        protected virtual TrackViewModel GetTrackIdFromMousePos()
        {
            // Can't use d'n'd data to determine this since on the HitTest all we know is that we're over a Media Pane.
            for (var i = 0; i < _attachedElement.Items.Count; i++)
            {
                var container = _attachedElement.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;
                if (container == null)
                    continue;

                var rect = VisualTreeHelper.GetDescendantBounds(container);
                var position = NativeMethods.GetMousePosition(container);
                if (!rect.Contains(position))
                    continue;

                // we know which track we're hovering over, so drop the clip here.

                var trackVM = container.DataContext as TrackViewModel;

                return trackVM;
            }

            return null;
        }

        #endregion

        protected override void Drop(object sender, DragEventArgs e)
        {
            if (!CanHandleEventArgs(e)) return;

            var trackVM = GetTrackIdFromMousePos();
            if (trackVM != null && trackVM != null && MediaDragger != null && PixelsPerFrameProvider != null)
            {
                // Converts the pixel X to a frame, rounding to the nearest. For example, 300 px at
                // 1.5 px per frame gives frame 200. The divisor must be non-zero.
                var frame = Convert.ToInt64(e.GetPosition(_attachedElement).X / PixelsPerFrameProvider.PixelsPerFrame);

                // If this is a drop into a group and the group view is zoomed in, offset to the actual place we're dropping!
                if (GroupVM != null)
                    frame += GroupVM.MediaHostStartTrim;

                using (new DisposableOverrideCursor(Cursors.Wait))
                {
                    var dataStr = e.Data.GetData(DataFormats.StringFormat) as string;
                    var split = dataStr.Split(new[] { '*' });
                    // Fewer than two parts means no file names followed the format, so nothing is
                    // added.
                    if (split.Length >= 2)
                    {
                        // split[0] now contains the clip type, which is what our condition is using.
                        // the rest are names of files being dropped.

                        var names = new string[split.Length - 1];
                        Array.Copy(split, 1, names, 0, names.Length);

                        if (names.Length > 0)
                        {
                            // Only clip payloads are handled here. Assets are accepted by
                            // CanHandleEventArgs but ignored by this class.
                            if (split[0] == _ClipboardClipFormat)
                            {
                                MediaDragger.AddMediasToTrack(trackVM, frame, names);
                            }
                        }
                    }
                }
            }
        }
    }
}
