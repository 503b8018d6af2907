/*
 * Keeps an editor timeline's media view models in step with one track and forwards user edits to
 * it. Edits such as trims, clip-speed changes, stitching, renaming, selection and group expansion
 * go to the track or timeline, and views learn of results only through the track's change events.
 * Those events arrive at private handlers that look up the media view model by id in the
 * MediaProvider, copy the new values onto it and refresh waveforms only when timing-related values
 * differ. Group collapsing and transition fade states are computed from the provider's media list
 * hosts. The constructor subscribes the handlers and Dispose removes them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using WPFElementsRes;

#endregion

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
	public class MediaManager : IDisposable
	{
		#region Data

		/// <summary>
		/// Source of edits and of the change events consumed below; the same seven events are
		/// subscribed in the constructor and removed in Dispose(bool), so a new handler must be
		/// added in both places.
		/// </summary>
		private readonly ITrack _track;
		private readonly ITimeline _timeline;
		private readonly MediaProvider _mediaProvider;
		private readonly IWaveformProvider _waveformProvider;
		/// <summary>
		/// Null until UseMediaWrapper is first read, then holds the cached config value.
		/// </summary>
		private int? _useMediaWrapper;

		#endregion

		#region Construction

		/// <summary>
		/// Subscribes to every track event this class handles; view models are only updated from
		/// these callbacks, not by the edit methods themselves.
		/// </summary>
		public MediaManager(ITrack track,
							ITimeline timeline,
							MediaProvider mediaProvider,
							IWaveformProvider waveformProvider)
		{
			_track = track;
			_timeline = timeline;
			_mediaProvider = mediaProvider;
			_waveformProvider = waveformProvider;

			_track.MediaChangedOnTrack += MediaChangedOnTrackHandler;
			_track.CalloutChanged += CalloutChangedHandler;
			_track.TransitionChanged += TransitionChangedHandler;
			_track.GroupChanged += GroupChangedHandler;
			_track.MediaAudioEffectsChanged += MediaAudioEffectsChangedHandler;
			_track.MediaVisualEffectsChanged += MediaVisualEffectsChangedHandler;
			_track.StitchInfoChanged += StitchInfoChangedHandler;
		}

		#endregion
		
		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The finalizer path also goes through Dispose(bool), so the handlers are detached
		/// whichever way disposal happens.
		/// </summary>
		~MediaManager()
		{
			Dispose(false);
		}

		/// <summary>
		/// The disposing flag isn't consulted; both paths detach the same handlers.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			_track.MediaChangedOnTrack -= MediaChangedOnTrackHandler;
			_track.CalloutChanged -= CalloutChangedHandler;
			_track.GroupChanged -= GroupChangedHandler;
			_track.TransitionChanged -= TransitionChangedHandler;
			_track.MediaAudioEffectsChanged -= MediaAudioEffectsChangedHandler;
			_track.MediaVisualEffectsChanged -= MediaVisualEffectsChangedHandler;
			_track.StitchInfoChanged -= StitchInfoChangedHandler;
		}

		#endregion

		/// <summary>
		/// Returns whatever the provider yields for the id; every event handler checks the result
		/// for null before using it.
		/// </summary>
		private MediaViewModelBase MediaWithId(ObjectId mediaId)
		{
			var media = _mediaProvider.MediaFromId(mediaId);
			return media;
		}

		#region MediaManipulation

		public void CombineTransitions(ObjectId primaryTransition, ObjectId secondaryTransition)
		{
			_track.CombineTransitions(primaryTransition, secondaryTransition);
		}

		public bool CanExtendFrame()
		{
			return _track.CanExtendFrame();
		}

		public void ExtendFrame()
		{
			_track.ExtendFrame();
		}

		/// <summary>
		/// Raises TrimStateChanged with true before the track trim begins; EndMediaTrim raises it
		/// with false after the trim ends. Any position other than Start maps to the End edge.
		/// </summary>
		public virtual void StartMediaTrim(ObjectId mediaId, TrimPosition trimPosition)
		{
			// Used to control VideoContentUiPower form during the trimming process.
			OnTrimStateChanged(true);
			EdgeType edgeType;
			switch (trimPosition)
			{
				case TrimPosition.Start: edgeType = EdgeType.Start; break;
				case TrimPosition.End: edgeType = EdgeType.End; break;
				default: edgeType = EdgeType.End; break;
			}
			_track.StartTrim(mediaId, edgeType);
		}

		public virtual void EndMediaTrim(ObjectId mediaId, bool success)
		{
			_track.EndTrim(mediaId, success);

			// Used to control VideoContentUiPower form during the trimming process.
			OnTrimStateChanged(false);
		}

		/// <summary>
		/// Positions other than Start and End fall through the switch and do nothing.
		/// </summary>
		public virtual void MediaTrim(ObjectId mediaId, long offset, TrimPosition trimPosition, bool adjustOffset = false)
		{
			switch (trimPosition)
			{
				case TrimPosition.Start: _track.TrimStartOfMedia(mediaId, offset, adjustOffset); break;
				case TrimPosition.End: _track.TrimEndOfMedia(mediaId, offset, adjustOffset); break;
			}
		}

		public void StartModifyingMediaClipSpeed(ObjectId mediaId, TrimPosition trimPosition)
		{
			EdgeType edgeType;
			switch (trimPosition)
			{
				case TrimPosition.Start: edgeType = EdgeType.Start; break;
				case TrimPosition.End: edgeType = EdgeType.End; break;
				default: edgeType = EdgeType.End; break;
			}
			_track.StartModifyingMediaClipSpeed(mediaId, edgeType);
		}

		/// <summary>
		/// A zero offset returns early, so the track never receives a no-op speed change.
		/// </summary>
		public void ModifyMediaClipSpeed(ObjectId mediaId, long offset, TrimPosition trimPosition)
		{
			if (offset == 0)
				return;

			EdgeType edgeType;
			switch (trimPosition)
			{
				case TrimPosition.Start: edgeType = EdgeType.Start; break;
				case TrimPosition.End: edgeType = EdgeType.End; break;
				default: edgeType = EdgeType.End; break;
			}

			_track.ModifyMediaClipSpeed(mediaId, offset, edgeType);
		}

		public void EndModifyingMediaClipSpeed(ObjectId mediaId)
		{
			_track.EndModifyingMediaClipSpeed(mediaId);
			var m = _mediaProvider.MediaFromId(mediaId);
			// Some how the media is not found in the provider. Title Screen paste
			// is one place where this is known to happen.
			_waveformProvider.UpdateWaveform(m);
		}

		public virtual void SetIsMediaSelected(ObjectId mediaId, bool selected, bool multiple)
		{
			_track.SetIsMediaSelected(mediaId, selected, multiple);
		}

		public virtual void ClearMediaSelection()
		{
			_timeline.ClearMediaSelection();
		}

		public virtual void SetIsGroupExpanded(ObjectId mediaId, bool expanded)
		{
			_track.SetIsGroupExpanded(mediaId, expanded);
		}

		public virtual void Unstitch(ObjectId mediaId, double stitchTime)
		{
			_track.UnstitchMedia(mediaId, stitchTime);
		}

		/// <summary>
		/// Only the media id reaches the track; stitchTime is ignored here.
		/// </summary>
		public bool CanUnstitch(ObjectId mediaId, double stitchTime)
		{
			// stitchTime is only used for UnstitchEffect
			return _track.CanUnstitch(mediaId);
		}

		public bool CanStitchMedia(ObjectId mediaId, double offset)
		{
			return _track.CanStitch(mediaId, offset);
		}

		public void StitchMedia(ObjectId mediaId, double offset)
		{
			_track.StitchMedia(mediaId, offset);
		}

		public virtual void RenameMedia(ObjectId mediaId, string newDisplayName)
		{
			_track.RenameMedia(mediaId, newDisplayName);
		}

		public void StartMediaRenameTimeline(string control)
		{
			_timeline.StartTextInput(control);
		}

		public void EndMediaRenameTimeline(string control)
		{
			_timeline.EndTextInput(control);
		}

		public void EditMedia(TabViewTypes tabViewName, ObjectId mediaId)
		{
			_timeline.SwitchViewAndEdit(tabViewName, mediaId, (ObjectId)(-1L));
		}

		public void BringMediaOnline(ObjectId mediaID)
		{
			_track.UpdateMediaSource(mediaID);
		}

		public void CopyVisualProperties(ObjectId mediaId)
		{
			_timeline.CopyVisualProperties(mediaId);
		}

		public bool CanPasteVisualProperties()
		{
			return _timeline.CanPasteVisualProperties();
		}

		public void PasteVisualProperties()
		{
			_timeline.PasteVisualProperties();
		}

		#endregion

		#region Keyframes

		/// 
		/// 	Collapses all keyframe drawers on the timeline.  Only keyframe drawers that are unlocked in the open state
		/// 	are collapsed.  Locked keyframe drawers remain locked in the open state.
		/// 
		public void CollapseAllKeyframeDrawers()
		{
			// Walks every media list host and each child in it, so nested group contents are
			// covered as long as the provider lists them as hosts.
			foreach (var rootMediaListHostVM in _mediaProvider.MediaListHosts) {
				foreach (var childMedia in rootMediaListHostVM.MediaList) {
					
					var childMediaVM = childMedia as MediaViewModelBase;
					if (childMediaVM == null)
						continue;

					// Unlocks panels only on unselected media, so a selected item keeps its
					// keyframe panel locked open.
					if (childMediaVM.IsKeyframePanelLockedOpen && !childMediaVM.IsSelected) {
						childMediaVM.IsKeyframePanelLockedOpen = false;
					}
					
				}
			}
		}

		#endregion

		#region Groups

		public void CollapseAllGroups()
		{
			// A single null host yields no ancestors and fails the group test, so no group is kept
			// and every expanded group is collapsed.
			IMediaListHost noException = null;
			CollapseAllOtherGroups(noException);
		}

		public void CollapseAllOtherGroups(IMediaListHost mediaListHostToRemainExpanded)
		{
			var mediaListHostsToRemainExpanded = new List<IMediaListHost> { mediaListHostToRemainExpanded };
			CollapseAllOtherGroups(mediaListHostsToRemainExpanded);
		}

		public void CollapseAllOtherGroups(List<IMediaListHost> mediaListHostsToRemainExpanded)
		{
			// A host stays expanded together with all of its group ancestors, since collapsing an
			// ancestor would hide it anyway.
			var groupsToRemainExpanded = new List<GroupViewModel>();
			foreach (var mediaListHost in mediaListHostsToRemainExpanded) {
				groupsToRemainExpanded.AddRange(GroupAncestorsOfMediaListHost(mediaListHost));
				if (mediaListHost is GroupViewModel)
					groupsToRemainExpanded.Add(mediaListHost as GroupViewModel);
			}

			var expandedGroups = _mediaProvider.MediaListHosts.OfType<GroupViewModel>().Where(groupVM => groupVM.IsGroupExpanded);
			foreach (var group in expandedGroups) {
				bool isGroupVMA_B = groupsToRemainExpanded.Contains(group);
				// Collapsing goes through the track rather than writing IsGroupExpanded on the
				// view model; GroupChangedHandler is where that flag is written from track events.
				if (!isGroupVMA_B)
					_track.SetIsGroupExpanded(group.MediaId, false);
			}
		}

		/// <summary>
		/// Unlike group collapsing, these flags are written straight onto the view models without
		/// going through the track.
		/// </summary>
		public void HideAllCollapsedGroupDropZones()
		{
			IEnumerable<GroupViewModel> openCollapsedGroupDropZones = _mediaProvider.MediaListHosts.OfType<GroupViewModel>().Where(group => group.IsCollapsedGroupDropZoneOpen);
			foreach (var groupVM in openCollapsedGroupDropZones) {
				groupVM.IsCollapsedGroupDropZoneOpen = false;
			}
		}

		/// <summary>
		/// Returns the host's enclosing groups, nearest first, without the host itself; callers add
		/// the host separately when it is a group.
		/// </summary>
		private List<GroupViewModel> GroupAncestorsOfMediaListHost(IMediaListHost mediaListHost)
		{
			// May be null if caller attempts to change defocused group to expanded state when the defocused group has been deleted.
			var groupAncestors = new List<GroupViewModel>();
			if (mediaListHost == null)
				return groupAncestors;
			var current = mediaListHost;

			// Climbs by ParentMixerId until the root host is reached. A non-group current host
			// ends the walk, which includes a null parent from a failed lookup.
			while (current != _mediaProvider.RootMediaListHost) {
				var currentAsGroup = current as GroupViewModel;
				if (currentAsGroup == null)
					break;
				var parentMixerID = currentAsGroup.ParentMixerId;
				var parent = _mediaProvider.MediaListHostWithMixerId(parentMixerID);
				if (parent is GroupViewModel)
					groupAncestors.Add(parent as GroupViewModel);
				current = parent;
			}

			return groupAncestors;
		}

		#endregion

		#region Transitions
		/// <summary>
		/// Sets which sides of each transition overlapping the media should fade, following whether
		/// the media's keyframe panel is locked open.
		/// </summary>
		public void UpdateTransitionFadeStatesForMedia(ObjectId trackId, ObjectId mediaId)
		{
			var media = _mediaProvider.MediaFromId(mediaId);
			if (media == null)
				return;

			var overlappingTransitions = from transition in _mediaProvider.MediaListOnTrack(trackId).OfType<TransitionViewModel>()
				where DoesTransitionOverlapMedia(transition, media)
				select transition;

			foreach (var transition in overlappingTransitions) {
				// For a spanning transition only the side lying over this media changes: one
				// starting before the media's start covers its left edge, so its right side is
				// set; otherwise its left side is set.
				if (transition.IsSpanning) {
					if (transition.StartTime < media.StartTime)
						transition.ShouldFadeOutRightSide = media.IsKeyframePanelLockedOpen;
					else
						transition.ShouldFadeOutLeftSide = media.IsKeyframePanelLockedOpen;
				}
				else {
					transition.ShouldFadeOutLeftSide = media.IsKeyframePanelLockedOpen;
					transition.ShouldFadeOutRightSide = media.IsKeyframePanelLockedOpen;
				}
			}
		}

		/// <summary>
		/// Both ends are inclusive: for media at 100 with duration 200 (100..300), a transition at
		/// 250 with duration 100 overlaps because its start lies in range, and one ending exactly
		/// at 100 also counts. One running 50..400 has neither end inside and returns false.
		/// </summary>
		private static bool DoesTransitionOverlapMedia(TransitionViewModel transition, MediaViewModelBase media)
		{
			if (transition.TrackId != media.TrackId)
				return false;

			var transitionStart = transition.StartTime;
			var transitionEnd = transition.StartTime + transition.Duration;

			var mediaStart = media.StartTime;
			var mediaEnd = media.StartTime + media.Duration;

			var transitionConsumesMediaStart = transitionStart >= mediaStart && transitionStart <= mediaEnd;
			var transitionConsumesMediaEnd = transitionEnd >= mediaStart && transitionEnd <= mediaEnd;

			return transitionConsumesMediaStart || transitionConsumesMediaEnd;
		}
		#endregion

		#region isMediaA_B Properties

		/// <summary>
		/// The first read fetches the config value from the timeline and every later read returns
		/// the cached value.
		/// </summary>
		public int UseMediaWrapper
		{
			get
			{
				// This member is the only thing that can modify the config value and the entire Editor can only use
				// one config value at a time, so once we get it once we can store it until the server crashes.
				if (_useMediaWrapper == null)
					_useMediaWrapper = _timeline.GetIntConfigValue(ConfigType.UseMediaWrapper);

				return _useMediaWrapper.Value;
			}
		}

		#endregion

		#region Event Handling (from EditorICE)
		/// <summary>
		/// Dispatches on the view model's runtime type, then refreshes markers and quizzes for that
		/// media and recomputes blocked ones. Exceptions are reported by message to the track
		/// instead of propagating back to the event's raiser.
		/// </summary>
		private void MediaChangedOnTrackHandler(object sender, MediaChangedOnTrackEventArgs args)
		{
			try
			{
				var media = MediaWithId(args.MediaId);
				if (media != null)
				{
					if (media is MediaViewModel)
					{
						updateMediaFromChangeArgs(media, args);
					}
					else if (media is GroupViewModel)
					{
						updateGroupFromChangeArgs(media, args);
					}
					else if (media is StitchedMediaViewModel)
					{
						updateStitchedMediaFromChangeArgs(media, args);
					}
					else
					{
						updateBaseFromChangeArgs(media, args);
					}

					media.MarkerManager.UpdateMarkersForMedia(media);
					media.QuizManager.UpdateQuizzesForMedia(media);

					media.MarkerManager.UpdateBlockedMarkers();
					media.QuizManager.UpdateBlockedQuizzes();
				}
			}
			catch (Exception ex)
			{
				_track.ExceptionCaught(ex.Message);
			}
		}

		private void updateMediaFromChangeArgs(MediaViewModelBase media, MediaChangedOnTrackEventArgs args)
		{
			var timelineMedia = (MediaViewModel)media;

			// Must run before updateBaseFromChangeArgs and the assignments below, because it
			// compares the view model's current values with the incoming ones.
			var waveformNeedsUpdate = getWaveformNeedsUpdate(timelineMedia, args);

			updateBaseFromChangeArgs(timelineMedia, args);
			timelineMedia.AudioMediaStartTime = args.AudioMediaStartTime;
			timelineMedia.FadeInTime = args.FadeInTime;
			timelineMedia.FadeOutTime = args.FadeOutTime;
			timelineMedia.Stretch = args.Stretch;
			// Per the comment below, callouts keep their own name; CalloutChangedHandler builds it
			// from the friendly name and callout number.
			if (timelineMedia.MediaType != MediaTypes.Callout)
			{
				// Callouts display "CalloutName #" and don't want to have their display name updated
				timelineMedia.DisplayName = args.DisplayName;
			}
			timelineMedia.IsOnline = args.IsOnline;

			if (waveformNeedsUpdate)
			{
				// only update this media's waveform.  but it could be on a group on the track, or group in a group, etc
				// so we need to ask the waveform provider to re-validate this
				_waveformProvider.UpdateWaveform(timelineMedia);
			}
		}

		private void updateStitchedMediaFromChangeArgs(MediaViewModelBase media, MediaChangedOnTrackEventArgs args)
		{
			var stitchedMedia = (StitchedMediaViewModel)media;
			// Evaluated before any assignment so that it compares old values with new; the
			// overload chosen depends on the static type StitchedMediaViewModel.
			var waveformNeedsUpdate = getWaveformNeedsUpdate(stitchedMedia, args);

			updateBaseFromChangeArgs(stitchedMedia, args);
			stitchedMedia.AudioMediaStartTime = args.AudioMediaStartTime;
			stitchedMedia.Stretch = args.Stretch;
			stitchedMedia.IsOnline = args.IsOnline;
			stitchedMedia.UpdateStitchTimes(args.StitchTimes);

			if (waveformNeedsUpdate)
			{
				// only update this media's waveform.  but it could be on a group on the track, or group in a group, etc
				// so we need to ask the waveform provider to re-validate this
				_waveformProvider.UpdateWaveform(stitchedMedia);
			}
		}

		/// <summary>
		/// Groups take only the base timing values and display name; a waveform change refreshes
		/// every child waveform rather than a single one.
		/// </summary>
		private void updateGroupFromChangeArgs(MediaViewModelBase media, MediaChangedOnTrackEventArgs args)
		{
			var timelineMedia = (GroupViewModel)media;

			// Computed before updateBaseFromChangeArgs overwrites the timing values it compares.
			var waveformNeedsUpdate = getWaveformNeedsUpdate(timelineMedia, args);

			updateBaseFromChangeArgs(media, args);
			timelineMedia.DisplayName = args.DisplayName;

			if (waveformNeedsUpdate)
			{
				// group on a track, so we need to ask the waveform provider to re-validate this,
				// it has to update the waveforms of all child media
				_waveformProvider.UpdateAllWaveforms(timelineMedia);
			}
		}

		/// <summary>
		/// Shared by all media kinds: start and duration are set together in one call, then the two
		/// transition adjustments.
		/// </summary>
		private void updateBaseFromChangeArgs(MediaViewModelBase media, MediaChangedOnTrackEventArgs args)
		{
			media.SetStartTimeAndDuration(args.StartTime, args.Duration);
			media.TransitionStartAdjust = args.TransitionStartAdjust;
			media.TransitionDurationAdjust = args.TransitionDurationAdjust;
		}

		/// <summary>
		/// A stretch change short-circuits to false before anything else is compared. Otherwise any
		/// difference in start time, unadjusted duration or either transition adjustment returns
		/// true: same stretch with start 100 becoming 120 gives true.
		/// </summary>
		private bool getWaveformNeedsUpdate(MediaViewModelBase media, MediaChangedOnTrackEventArgs changeArgs)
		{
			var stretchingChanged = !(media.Stretch == changeArgs.Stretch);
			if (stretchingChanged)
			{
				// if stretch changed, the waveform doesn't need to be updated
				return false;
			}

			var startTimeChanged = !(media.StartTime == changeArgs.StartTime);
			if (startTimeChanged)
				return true;

			var durationChanged = !(media.DurationNoAdjust == changeArgs.Duration);
			if (durationChanged)
				return true;

			var transitionStartAdjustChanged = !(media.TransitionStartAdjust == changeArgs.TransitionStartAdjust);
			if (transitionStartAdjustChanged)
				return true;

			var transitionDurationAdjustChanged = !(media.TransitionDurationAdjust == changeArgs.TransitionDurationAdjust);
			if (transitionDurationAdjustChanged)
				return true;

			return false;
		}

		/// <summary>
		/// Chosen by overload resolution when the static type is MediaViewModel. It adds audio
		/// start, fade and online checks after the base test: if only FadeInTime changed, the base
		/// test gives false and the fade-in check returns true.
		/// </summary>
		private bool getWaveformNeedsUpdate(MediaViewModel media, MediaChangedOnTrackEventArgs changeArgs)
		{
			var baseWaveformChanged = getWaveformNeedsUpdate((MediaViewModelBase)media, changeArgs);
			if (baseWaveformChanged)
				return true;

			// Compared against the unadjusted audio start, the counterpart of DurationNoAdjust in
			// the base check.
			var audioMediaStartTimeChanged = !(media.AudioMediaStartTimeNoAdjust == changeArgs.AudioMediaStartTime);
			if (audioMediaStartTimeChanged)
				return true;

			var fadeInTimeChanged = !(media.FadeInTime == changeArgs.FadeInTime);
			if (fadeInTimeChanged)
				return true;

			var fadeOutTimeChanged = !(media.FadeOutTime == changeArgs.FadeOutTime);
			if (fadeOutTimeChanged)
				return true;

			var onlineStatusChanged = !(media.IsOnline == changeArgs.IsOnline);
			if (onlineStatusChanged)
				return true;

			return false;
		}

		private void GroupChangedHandler(object sender, GroupChangedArgs args)
		{
			try
			{
				// The as-cast makes events for ids that aren't groups a silent no-op.
				var media = MediaWithId(args.MediaId) as GroupViewModel;
				if (media == null)
					return;
				media.MixerId = args.MixerId;
				media.IsGroupExpanded = args.IsExpanded;
				// The trim offset from the event becomes the group's host start trim.
				media.MediaHostStartTrim = args.TrimOffset;
			}
			catch (Exception ex)
			{
				_track.ExceptionCaught(ex.Message);
			}
		}

		private void MediaAudioEffectsChangedHandler(object sender, MediaAudioEffectsChangedEventArgs args)
		{
			try
			{
				var media = MediaWithId(args.MediaId);
				if (media == null)
					return;

				// Works on any media kind, since no cast beyond the base type is applied.
				media.HasAudioEffect = args.MediaHasAudioEffects;
			}
			catch (Exception ex)
			{
				_track.ExceptionCaught(ex.Message);
			}
		}

		private void TransitionChangedHandler(object sender, TransitionChangedArgs args)
		{
			try
			{
				// Display name is taken from the event's file name.
				var media = MediaWithId(args.MediaId) as TransitionViewModel;
				if (media == null)
					return;
				media.DisplayName = args.FileName;
				media.TransitionStyle = args.Style;
			}
			catch (Exception ex)
			{
				_track.ExceptionCaught(ex.Message);
			}
		}

		private void CalloutChangedHandler(object sender, CalloutChangedArgs args)
		{
			try
			{
				var media = MediaWithId(args.MediaId) as MediaViewModel;
				if (media == null)
					return;

				// Only SVG callouts copy the draw time into FadeInTime; other types leave fades
				// unchanged.
				if (args.Type == CalloutType.SVG)
					media.FadeInTime = args.DrawTime;

				// Keystroke callouts show the friendly name alone; all others use the formatted
				// resource string with the friendly name and the media's callout number.
				if (args.Type == CalloutType.Keystroke)
					media.DisplayName = args.FriendlyName;
				else
					media.DisplayName = string.Format(WPFResources.Manager.GetString("IDS_Callout_Name_And_Number"), args.FriendlyName, media.CalloutNumber.ToString());
				media.IsHotspot = args.IsHotspot;
				media.CalloutType = args.Type;
			}
			catch (Exception ex)
			{
				_track.ExceptionCaught(ex.Message);
			}
		}

		private void MediaVisualEffectsChangedHandler(object sender, MediaVisualEffectsChangedEventArgs args)
		{
			try
			{
				var media = MediaWithId(args.MediaId) as MediaViewModel;
				if (media == null)
					return;

				media.IsHotspot = args.IsHotspot;
				// Replaces the whole collection with a new one holding a copy of the event's names
				// rather than editing the existing collection.
				media.EffectNames = new ObservableCollection<string>(args.EffectNames);
			}
			catch (Exception ex)
			{
				_track.ExceptionCaught(ex.Message);
			}
		}

		private void StitchInfoChangedHandler(object sender, StitchInfoChangedEventArgs args)
		{
			try
			{
				// Non-stitched media ids are ignored through the as-cast.
				var media = MediaWithId(args.MediaId) as StitchedMediaViewModel;
				if(media == null)
					return;

				media.MixerId = args.MixerId;
				media.MediaHostStartTrim = args.TrimOffset;
			}
			catch (Exception ex)
			{
				_track.ExceptionCaught(ex.Message);
			}
		}

		#endregion

		#region Awareness of Trimming

		/// <summary>
		/// Carries whether a trim is starting (true) or ending (false).
		/// </summary>
		public class TrimmingEventArgs : EventArgs
		{
			public bool IsTrimming { get; set; }
		}

		public event EventHandler<TrimmingEventArgs> TrimStateChanged;
		/// <summary>
		/// Raising is skipped when nobody has subscribed.
		/// </summary>
		protected virtual void OnTrimStateChanged(bool isTrimming)
		{
			if (TrimStateChanged != null)
			{
				var args = new TrimmingEventArgs { IsTrimming = isTrimming };
				TrimStateChanged(this, args);
			}
		}
		#endregion
	}

}
