/*
 * Behavior on a clip or group view that accepts a dragged transition and applies it as a fade at
 * the start or end of the media. Every handler first requires an accepted payload and a transition
 * drag in progress. DragEnter starts the MediaDragger's transition mode, DragOver reports where
 * the transition would land, and DragLeave and Drop end that mode, with Drop also adding the
 * transition to the track. The side is chosen by which edge of the element the pointer is closer
 * to.
 */
using System.Windows;
using System.Windows.Controls;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorUI.CustomControls;
using ObsaDex.SelnozoStudio.EditorUI.TimelineUI;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    class DragTransitionToClip : DragToTimeline<TimelineMediaViewBase>
    {
        #region Private Methods

        protected override void DragEnter(object sender, DragEventArgs e)
        {
            // We gotta set up the MediaDragger to expect to be working with a transition and let the user know how it'll work

            if (!CanHandleEventArgs(e) || !IsTransitionDragging)
            {
                return;
            }

            var dataStr = e.Data.GetData(DataFormats.StringFormat) as string;
            // A transition payload is the format prefix, '*', and one transition name, so exactly
            // two parts are needed; a name containing '*' would give more parts and skip the
            // setup.
            string[] splitStr = dataStr.Split(new[] { '*' });
            var mvm = _attachedElement.DataContext as MediaViewModelBase;
            if (splitStr.Length == 2 && mvm != null)
            {
                mvm.MediaDragger.StartTransitionDragToTimeline(mvm.ParentMixerId, mvm.TrackId, mvm.RootTrackId ,splitStr[1]);
            }
            // The base DragEnter does not collapse groups for transitions and then calls DragOver,
            // which resolves to the override below, so the first effect is computed here too.
            base.DragEnter(sender, e);
        }

        protected override void DragOver(object sender, DragEventArgs e)
        {
            // If the drag target is either in the first half of a clip or in the second half, set it up to be a fade in or a
            // fade out, respectively.

            if (!CanHandleEventArgs(e) || !IsTransitionDragging)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }

            var p = NativeMethods.GetMousePosition(_attachedElement);

            var mvm = _attachedElement.DataContext as MediaViewModelBase;

            if (mvm != null)
            {
                // These are the distances from the left and right edges. With a width of 200 and
                // the pointer at X 60, isStart is 60 and isEnd is 140, so the start side is
                // chosen; at exactly X 100 the tie goes to the end side.
                var isStart = p.X;
                var isEnd = _attachedElement.ActualWidth - p.X;
                // The dragger can veto the drop for this track and media; a veto shows no effect
                // and stops here.
                bool transitionOk = mvm.MediaDragger.UpdateTransitionDragToTimeline(mvm.TrackId, mvm.MediaId, isStart < isEnd);
                if (!transitionOk)
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                    return;
                }
            }

            // The base sets Copy and marks the event handled; the checks after it can only lower
            // that to None.
            base.DragOver(sender, e);

            var clip = _attachedElement.DataContext as MediaViewModel;

            if (clip != null)
            {
                var isStart = p.X;
                var isEnd = _attachedElement.ActualWidth - p.X;
                // A clip that cannot take transitions, or that already fades in on the start side
                // or out on the end side, refuses the drop.
                if (!clip.CanHaveTransition || (isStart < isEnd && clip.IsFadeIn || isStart >= isEnd && clip.IsFadeOut))
                    e.Effects = DragDropEffects.None;
            }

            var group = _attachedElement.DataContext as GroupViewModel;
            // An expanded group refuses transitions; only a collapsed group can take one.
            if (group != null && group.IsGroupExpanded)
                e.Effects = DragDropEffects.None;
        }

        protected override void DragLeave(object sender, DragEventArgs e)
        {
            // Have the media dragger stop preparing for a transition operation.

            if (!CanHandleEventArgs(e) || !IsTransitionDragging) return;

            // Ending the mode here mirrors the start in DragEnter.
            var mvm = _attachedElement.DataContext as MediaViewModelBase;
            if (mvm != null)
                mvm.MediaDragger.EndTransitionDragToTimeline();

            base.DragLeave(sender, e);
        }

        protected override void Drop(object sender, DragEventArgs e)
        {
            // Based on the drag target position, either fade the clip in or out!

            if (!CanHandleEventArgs(e) || !IsTransitionDragging) return;

            var dataStr = e.Data.GetData(DataFormats.StringFormat) as string;
            var splitStr = dataStr.Split(new[] { '*' });
            if (splitStr.Length == 2)
            {
                var mvm = _attachedElement.DataContext as MediaViewModelBase;

                if (mvm != null)
                {
                    // Transition mode is ended before the track is changed. The track is looked up
                    // from the media's mixer and track ids, and the side uses the same nearer-edge
                    // rule as DragOver.
                    mvm.MediaDragger.EndTransitionDragToTimeline();
                    var transitionToAdd = splitStr[1];
                    ObjectId clipId = mvm.MediaId;
                    var trackVM = mvm.TrackProvider.SafeGetTrack(mvm.ParentMixerId, mvm.TrackId);
                    var p = NativeMethods.GetMousePosition(_attachedElement);
                    var isStart = p.X;
                    var isEnd = _attachedElement.ActualWidth - p.X;

                    if (isStart < isEnd)
                    {
                        // FADE-IN!
                        trackVM.AddTransitionToMediaStart(clipId, transitionToAdd);
                        
                    }
                    else if (isStart >= isEnd)
                    {
                        // FADE-OUT!
                        trackVM.AddTransitionToMediaEnd(clipId, transitionToAdd);
                    }
                }
            }
        }
        #endregion
    }
}
