using System;
using System.Windows;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// Same hit testing and frame mapping as the clip drop, but only for asset payloads.
    /// </summary>
    class DragAssetToTimeline : DragClipToTimeline
    {
        protected override void Drop(object sender, DragEventArgs e)
        {
            if (!CanHandleEventArgs(e)) return;

            var trackVM = GetTrackIdFromMousePos();
            if (trackVM == null)
                return;

            if (MediaDragger == null || PixelsPerFrameProvider == null)
                return;

            // Rounds to the nearest frame, as in the clip drop, and is then shifted by the group's
            // start trim so that drops inside a zoomed group land at absolute frames.
            var frame = Convert.ToInt64(e.GetPosition(_attachedElement).X / PixelsPerFrameProvider.PixelsPerFrame);

            // If this is a drop into a group and the group view is zoomed in, offset to the actual place we're dropping!
            if (GroupVM != null)
                frame += GroupVM.MediaHostStartTrim;

            using (new DisposableOverrideCursor(System.Windows.Input.Cursors.Wait))
            {
                var dataStr = e.Data.GetData(DataFormats.StringFormat) as string;
                var split = dataStr.Split(new[] { '*' });
                if (split.Length >= 2)
                {
                    // split[0] now contains the clip type, which is what our condition is using.
                    // the rest are names of files being dropped.

                    var names = new string[split.Length - 1];
                    Array.Copy(split, 1, names, 0, names.Length);

                    if (names.Length > 0)
                    {
                        // Clip payloads pass the earlier checks but are ignored here.
                        if (split[0] == _ClipboardAssetFormat)
                        {
                            MediaDragger.AddAssetsToTrack(trackVM, frame, names);
                        }
                    }
                }
            }
        }
    }
}
