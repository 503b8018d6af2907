/*
 * Shows a smart-focus tooltip on one media item at a time whenever the track reports that smart
 * focus was applied automatically, then hides it after ten seconds. The constructor subscribes to
 * that track event and prepares the timer. The handler resolves the media id through the provider,
 * closes a tooltip still open on another item, opens the new one and starts the timer. The tick
 * closes the tooltip and stops the timer, and Dispose unsubscribes from the track.
 */
namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System;
    using System.Windows;
    using System.Windows.Threading;
    using ObsaDex.SelnozoStudio.EditorInterfaces;
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using Microsoft.Expression.Interactivity;

    public class ToolTipManager : ViewModelBase, IDisposable
    {
        /// <param name="track">The timeline track that media is on</param>
        /// <param name="mediaProvider">A way to look up a media object for a media id</param>
        public ToolTipManager(ITrack track, MediaProvider mediaProvider)
        {
            _track = track;
            _mediaProvider = mediaProvider;
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(10);
            _timer.Tick += timer_Ticked;

            _track.AutoAppliedSmartFocusToMedia += AutoAppliedSmartFocusToMediaHandler;
        }

        #region IDisposable Members and Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ToolTipManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs from both Dispose and the finalizer; the disposing flag is never consulted, so the
        /// unsubscription happens on either path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            _track.AutoAppliedSmartFocusToMedia -= AutoAppliedSmartFocusToMediaHandler;
        }
        #endregion

        private MediaViewModelBase MediaWithId(ObjectId mediaId)
        {
            MediaViewModelBase media = _mediaProvider.MediaFromId(mediaId);
            return media;
        }

        private void AutoAppliedSmartFocusToMediaHandler(object sender, TimelineMediaEventArgs args)
        {
            // Ids that resolve to null, or to a media type other than MediaViewModel, return early
            // and leave any open tooltip and the timer untouched.
            MediaViewModel media = MediaWithId(args.MediaId) as MediaViewModel;
            if (media == null)
            {
                return;
            }
            // Closing the previous item first keeps at most one tooltip open; when the same item
            // is reported again, its tooltip simply stays open.
            if (_mediaWithTip != null && _mediaWithTip != media)
            {
                _mediaWithTip.IsSmartFocusToolTipOpen = false;
            }
            _mediaWithTip = media;
            _mediaWithTip.IsSmartFocusToolTipOpen = true;

            _timer.Start();
        }

        private void timer_Ticked(object sender, EventArgs e)
        {
            if (_mediaWithTip != null)
            {
                _mediaWithTip.IsSmartFocusToolTipOpen = false;
                _mediaWithTip = null;
            }
            // Stopping makes each Start yield a single tick, so a later tooltip closes only after
            // the handler starts the timer again.
            _timer.Stop();
        }

        private readonly ITrack _track;
        private readonly MediaProvider _mediaProvider;
        private DispatcherTimer _timer;
        /// <summary>
        /// The item whose tooltip is currently open, or null when none is.
        /// </summary>
        private MediaViewModel _mediaWithTip;
    }
}
