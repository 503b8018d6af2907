/*
 * Base drag-and-drop behavior that lets timeline and clip views accept clips, assets and
 * transitions dragged in as text. On attach it hooks the element's four drag events. The payload
 * is a string that starts with one of the format constants, then '*', then the dragged names.
 * CanHandleEventArgs decides whether a payload is accepted here, DragEnter forwards to DragOver to
 * set the cursor effect, and each subclass supplies Drop. The view-model accessors read the
 * element's DataContext as a timeline or a group, so one behavior serves both.
 */
using System.Windows;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using ObsaDex.SelnozoStudio.EditorUI.CustomControls;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    abstract class DragToTimeline<T> : Behavior<T> where T : FrameworkElement
    {
        #region Clipboard format definitions

        /// <summary>
        /// Each format is matched as a prefix together with its '*' separator, so a payload of the
        /// clip format followed by "*a*b" carries the two names a and b.
        /// </summary>
        protected const string _ClipboardClipFormat = "SELNOZO_STUDIO_CLIPBOARD_CLIP_FORMAT";
        protected const string _ClipboardClipFormatPlusSep = _ClipboardClipFormat + "*";

        protected const string _ClipboardTransitionFormat = "SELNOZO_STUDIO_CLIPBOARD_TRANSITION_FORMAT";
        protected const string _ClipboardTranitionFormatPlusSep = _ClipboardTransitionFormat + "*";

        protected const string _ClipboardAssetFormat = "SELNOZO_STUDIO_CLIPBOARD_ASSET_FORMAT";
        protected const string _ClipboardAssetFormatPlusSep = _ClipboardAssetFormat + "*";

        #endregion

        /// <summary>
        /// Set in OnAttached; every handler and accessor reads through it, so they assume the
        /// behavior is already attached.
        /// </summary>
        protected T _attachedElement;

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.DragLeave += DragLeave;
            _attachedElement.DragEnter += DragEnter;
            _attachedElement.Drop += Drop;
            _attachedElement.DragOver += DragOver;
        }

        #region Nest VM Accessors

        protected virtual TimelineViewModel TimelineVM
        {
            get { return _attachedElement.DataContext as TimelineViewModel; }
        }

        protected virtual MediaViewModelBase MediaVM
        {
            get { return _attachedElement.DataContext as MediaViewModelBase; }
        }

        protected virtual GroupViewModel GroupVM
        {
            get { return _attachedElement.DataContext as GroupViewModel; }
        }

        /// <summary>
        /// A timeline view model is returned as the provider itself, while a group hands back its
        /// own provider; any other DataContext gives null, which the Drop overrides check before
        /// dividing by pixels per frame.
        /// </summary>
        protected virtual IPixelsPerFrameProvider PixelsPerFrameProvider
        {
            // The underlying classes implement this, so it is simply lumped in here for convenience.

            get
            {
                if (TimelineVM != null) return TimelineVM;
                if (GroupVM != null) return GroupVM.PixelsPerFrameProvider;
                return null;
            }
        }

        /// <summary>
        /// Uses the same timeline-first, group-second lookup as the provider, so callers must allow
        /// for null.
        /// </summary>
        protected virtual MediaDragger MediaDragger
        {
            get
            {
                if (TimelineVM != null) return TimelineVM.MediaDragger;
                if (GroupVM != null) return GroupVM.MediaDragger;
                return null;
            }
        }

        protected virtual MediaManager MediaManager
        {
            get
            {
                if (TimelineVM != null) return TimelineVM.MediaManager;
                if (GroupVM != null) return GroupVM.MediaManager;
                return null;
            }
        }

        #endregion

        protected abstract void Drop(object sender, DragEventArgs e);

        protected virtual bool CanHandleEventArgs(DragEventArgs e)
        {
            // Only text payloads are considered; anything else, including a missing data object,
            // is refused.
            if (e.Data == null || !e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                return false;
            }
            var dataStr = e.Data.GetData(DataFormats.StringFormat) as string;
            // Any payload that is not a transition ends a pending transition drag. It is refused
            // outright when the element is bound to a group, so groups accept only transitions.
            if (dataStr.IndexOf(_ClipboardTranitionFormatPlusSep) != 0)
            {
                if (MediaDragger != null)
                    MediaDragger.EndTransitionDragToTimeline();

                var g = _attachedElement.DataContext as GroupViewModel;
                if (g != null)
                    return false;
            }

            // Clips and assets are accepted wherever this point is reached, that is, on any
            // element not bound to a group.
            if (dataStr.IndexOf(_ClipboardClipFormatPlusSep) == 0 || dataStr.IndexOf(_ClipboardAssetFormatPlusSep) == 0)
            {
                return true;
            }
            if (dataStr.IndexOf(_ClipboardTranitionFormatPlusSep) == 0)
            {
                // Transitions are refused on audio media and accepted on every other DataContext.
                if (_attachedElement != null)
                {
                    var mvm = _attachedElement.DataContext as MediaViewModelBase;
                    if (mvm != null && mvm.MediaType == MediaTypes.Audio)
                        return false;
                }
                return true;
            }

            // Any unknown prefix falls through to refusal.
            return false;
        }

        protected virtual void DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data == null || !e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                return;
            }

            var dataStr = e.Data.GetData(DataFormats.StringFormat) as string;
            // Groups are collapsed only for clip and asset drags; a transition drag leaves them as
            // they are.
            if (dataStr.IndexOf(_ClipboardClipFormatPlusSep) == 0 || dataStr.IndexOf(_ClipboardAssetFormatPlusSep) == 0)
            {
                // Collapse all groups.  This is hard to do elsewhere because the drag-n-drop events are bubbling up from
                // the child elements.

                MediaManager.CollapseAllGroups();
            }

            // Reuses DragOver so the effect is set on the first event too; because it is virtual,
            // a subclass override runs here.
            DragOver(sender, e);
        }

        protected virtual void DragOver(object sender, DragEventArgs e)
        {
            if (!CanHandleEventArgs(e))
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            var dataStr = e.Data.GetData(DataFormats.StringFormat) as string;
            // Assets show a Move effect and every other accepted payload shows Copy. Marking the
            // event handled means handlers further up the bubbling route that ignore handled
            // events do not change it.
            if (dataStr.IndexOf(_ClipboardAssetFormatPlusSep) == 0)
            {
                e.Effects = DragDropEffects.Move;
            }
            else
            {
                e.Effects = DragDropEffects.Copy;
            }
            e.Handled = true;
        }

        protected virtual void DragLeave(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Checks timeline, then media, then group state, in that order; with none of them bound it
        /// is false.
        /// </summary>
        protected bool IsTransitionDragging
        {
            get
            {
                // Because both TimelineViewModel and MediaViewModelBase have an IsTransitionDragging property, we can't
                // use interfaces since .NET doesn't support automagically implementing interfaces when signatures match.

                if (TimelineVM != null) return TimelineVM.IsTransitionDragging;
                if (MediaVM != null) return MediaVM.EditingStateSignaller.IsTransitionDragging;
                return (GroupVM != null && GroupVM.EditingStateSignaller.IsTransitionDragging);
            }
        }
    }
}
