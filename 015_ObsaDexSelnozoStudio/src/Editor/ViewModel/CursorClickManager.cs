using System;
using System.Collections.Generic;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    /// <summary>
    /// Copies cursor click times from a track's CursorClicksLoaded event into the CursorClickList
    /// of the matching media.
    /// </summary>
    public class CursorClickManager : ViewModelBase, IDisposable
    {
        private readonly ITrack _track;
        private readonly MediaProvider _mediaProvider;

        public CursorClickManager(ITrack track, MediaProvider mediaProvider)
        {
            _track = track;
            _mediaProvider = mediaProvider;
            // The track's event keeps this manager reachable until Dispose removes the handler.
            _track.CursorClicksLoaded += CursorClickTimesLoadedHandler;
        }

        #region IDisposable Members

        /// <summary>
        /// Public facing implementation of IDisposable interface
        /// </summary>
        /// <remarks>Changes to have Dispose always call into Dispose(bool disposing) </remarks>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~CursorClickManager()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs for both paths, including the finalizer.
            _track.CursorClicksLoaded -= CursorClickTimesLoadedHandler;
        }
        #endregion

        private MediaViewModelBase MediaWithId(ObjectId mediaId)
        {
            var viewModel = _mediaProvider.MediaFromId(mediaId);
            return viewModel;
        }

        /// <summary>
        /// Handles the <see cref="ITrack.CursorClicksLoaded"/> event by updating the cursor clicks of the media.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void CursorClickTimesLoadedHandler(object sender, CursorClicksLoadedArgs args)
        {
            var mediaModel = MediaWithId(args.MediaId);
            // Events for unknown media, or with either array missing, are ignored.
            if (mediaModel == null || args.ClickTimes == null || args.ClickTypes == null)
            {
                return;
            }

            List<double> clickTimes = new List<double>();
            List<ClickType> clickTypes = new List<ClickType>();
            // only process mouse down events.
            for (int i = 0; i < args.ClickTimes.LongLength; i++)
            {
                // ClickTypes is indexed over ClickTimes' length, so it must be at least as long.
                // Only left and right button-down events are kept; a down/up pair yields one
                // entry.
                ClickType c = (ClickType)args.ClickTypes[i];
                if (c == ClickType.LBUTTONDOWN || c == ClickType.RBUTTONDOWN)
                {
                    clickTimes.Add(args.ClickTimes[i]);
                    clickTypes.Add(c);
                }
            }

            // Only update events we already know about. We don't get auto updates
            // if the cursor render options are changed, so we we need to be able to update these items manually.
            if (mediaModel.CursorClickList.Count > 0)
            {
                // Existing entries keep their ClickType and only their times are rewritten. The
                // loop stops at the shorter list, so entries are neither added nor removed.
                for (int i = 0; i < clickTimes.Count && i < mediaModel.CursorClickList.Count; i++)
                {
                    mediaModel.CursorClickList[i].ClickTime = clickTimes[i];
                }
            }
            else
            {   // This is the first time we were loaded. We don't know anything about
                // the cursor and it's events yet so we will totally clear the list and
                // reload it below. 
                mediaModel.CursorClickList.Clear();
                for (int i = 0; i < clickTimes.Count; i++)
                {
                    mediaModel.CursorClickList.Add(new CursorClickViewModel{ ClickTime = clickTimes[i], ClickType = clickTypes[i] });
                }

            }

        }

    }

}
