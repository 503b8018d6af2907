/*
 * Works out what a vertical offset and a global time point at inside a nested layout of tracks and
 * groups, for moving media. Both public methods start from the root host at offset zero. They
 * recurse into expanded groups that span the target time and take the first one whose height
 * contains the offset; failing that, they pick the track at that offset. The drag variant then
 * records a collapsed group under the point and whether its drop zone is hit, while the non-drag
 * variant records the media under the point. Offsets are measured upward from each host's bottom,
 * and times are converted to each host's mixer time before comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
	public class MediaMoverTargetCalculator
	{
		private IMediaListHost _rootMediaListHost;
		private MediaViewModelBase _mediaBeingMoved;
		private long _globalTimeOfTarget;
		private double _targetOffset;
		private double _timelineHostHeight;

		public MediaMoverTargetCalculator(IMediaListHost rootMediaListHost, MediaProvider mediaProvider, MediaViewModelBase mediaBeingMoved, long globalTimeOfTarget, double targetOffset, double timelineHostHeight)
		{
			_rootMediaListHost = rootMediaListHost;
			_mediaBeingMoved = mediaBeingMoved;
			_globalTimeOfTarget = globalTimeOfTarget;
			_targetOffset = targetOffset;
			_timelineHostHeight = timelineHostHeight;
			MediaProvider = mediaProvider;
		}

		MediaProvider MediaProvider { get; set; }

		public TargetInfo GetTargetInfo()
		{
			TargetInfo targetInfo = GetTargetInfo(_rootMediaListHost, 0);
			return GetCollapseGroupInfo(targetInfo);
		}

		public TargetInfo GetNonDragTargetInfo()
		{
			TargetInfo targetInfo = GetTargetInfo(_rootMediaListHost, 0);
			return GetMediaUnderTargetInfo(targetInfo);
		}

		/// <summary>
		/// Returns the track whose range from OffsetFromBottom up to OffsetFromBottom plus Height
		/// contains the offset. With tracks at 0 and 40, each 40 high, an offset of 50 gives the
		/// second track. Below zero gives the first entry, and anything else unmatched, such as
		/// 100, gives the last entry in enumeration order.
		/// </summary>
		private static ObjectId TrackAtOffset(double offsetFromBottom, Dictionary<ObjectId, TrackProvider.TrackInfo> trackInfoDictionary)
		{
			foreach (var infoEntry in trackInfoDictionary)
			{
				var trackInfo = infoEntry.Value;
				var topOffset = trackInfo.OffsetFromBottom + infoEntry.Value.Height;
				if (infoEntry.Value.OffsetFromBottom <= offsetFromBottom && offsetFromBottom < topOffset)
				{
					return infoEntry.Key;
				}
			}
			if (offsetFromBottom < 0)
			{
				var firstTrack = trackInfoDictionary.First();
				return firstTrack.Key;
			}
			return trackInfoDictionary.Last().Key; // must be all the tracks above
		}

		private long GlobalTimeInMixerTime(ObjectId MixerId)
		{
			return MediaProvider.GlobalTimeToMixerTime(_globalTimeOfTarget, MixerId);
		}

		/// <summary>
		/// True when the moved item is a group whose mixer is this host's mixer, so a group never
		/// resolves to a position inside its own contents; GetTargetInfo then returns null.
		/// </summary>
		private bool IsDraggingIntoSelf(IMediaListHost currentMediaListHost)
		{
			if (_mediaBeingMoved != null && _mediaBeingMoved is GroupViewModel && ((GroupViewModel)_mediaBeingMoved).MixerId == currentMediaListHost.MixerId)
				return true;
			else return false;
		}

		private TargetInfo GetTargetInfo(IMediaListHost currentMediaListHost, double currentOffsetFromBottom)
		{
			if (IsDraggingIntoSelf(currentMediaListHost))
			{
				return null;
			}
			
			var trackInfoDictionary = currentMediaListHost.TrackInfoDictionary;
			var offsetWithinMediaListHost = _targetOffset - currentOffsetFromBottom;

			if (currentMediaListHost is GroupViewModel)
			{
				var groupViewModel = currentMediaListHost as GroupViewModel;
				var layoutInfo = groupViewModel.GetLayoutInfo(trackInfoDictionary);

				// A null result lets the caller try the next group or fall back to its own track
				// lookup.
				if (offsetWithinMediaListHost < 0 ||
					offsetWithinMediaListHost >= layoutInfo.TotalHeight) // We are not hitting this group header or contents
				{
					return null;
				}

				var compositeKeyframesOffset = groupViewModel.CompositeKeyframePanelHeight;

				// Inside the composite keyframe panel at the bottom, the point clamps to the first
				// track with offset -1. At or above the track region, it clamps to the last track
				// with double.MaxValue.
				if (offsetWithinMediaListHost < compositeKeyframesOffset)
				{
					return new TargetInfo()
					{
						MediaListHostUnderTarget = currentMediaListHost,
						TrackIdUnderTarget = trackInfoDictionary.First().Key,
						OffsetFromBottomOfMediaListHost = -1
					};
				}

				if (offsetWithinMediaListHost >= layoutInfo.TrackRegionHeightFromBottomOfContainer)
				{
					return new TargetInfo()
					{
						MediaListHostUnderTarget = currentMediaListHost,
						TrackIdUnderTarget = trackInfoDictionary.Last().Key,
						OffsetFromBottomOfMediaListHost = double.MaxValue
					};
				}
			}
			else if (currentMediaListHost is TimelineViewModel)
			{
				// The timeline is the root at offset zero, so the raw target offset is tested
				// directly; points below it or above its height clamp the same way as in a group.
				if (_targetOffset < 0)
				{
					return new TargetInfo()
					{
						MediaListHostUnderTarget = currentMediaListHost,
						TrackIdUnderTarget = trackInfoDictionary.First().Key,
						OffsetFromBottomOfMediaListHost = -1
					};
				}
				if (_targetOffset >= _timelineHostHeight)
				{
					return new TargetInfo()
					{
						MediaListHostUnderTarget = currentMediaListHost,
						TrackIdUnderTarget = trackInfoDictionary.Last().Key,
						OffsetFromBottomOfMediaListHost = double.MaxValue
					};
				}
			}
			else
			{ 
				throw new ArgumentException("Unknown IMediaListHost type");
			}
			

			// Keeps only expanded groups whose time span includes the target, with both ends
			// inclusive, ordered by track index so the lowest track is tried first.
			var collapsedGroupsUnderTarget = MediaProvider.MediaList(currentMediaListHost.MixerId).OfType<GroupViewModel>().Where(group => group.IsGroupExpanded);
			long mixerTimeOfTarget = GlobalTimeInMixerTime(currentMediaListHost.MixerId);
			var groupsHitOrdered =
				from hitGroup in collapsedGroupsUnderTarget
				where (hitGroup.StartTimeNoOffset <= mixerTimeOfTarget && hitGroup.StartTimeNoOffset + hitGroup.Duration >= mixerTimeOfTarget)
				orderby hitGroup.TrackIndex
				select hitGroup;

			// Adjust offset for compositeKeyframesOffset for collapsed before recursing
			var compositeKeyframesOffset2 = currentMediaListHost is GroupViewModel ? (currentMediaListHost as GroupViewModel).CompositeKeyframePanelHeight : 0;
			// Track offsets inside a group sit above its keyframe panel, so the bottom is raised
			// by the panel height before offsets are compared; the timeline adds nothing.
			currentOffsetFromBottom += compositeKeyframesOffset2;

			offsetWithinMediaListHost = _targetOffset - currentOffsetFromBottom;
			foreach (var groupInfo in groupsHitOrdered)
			{
				// A child group's bottom is this host's adjusted bottom plus the offset of the
				// track the group sits on.
				double offsetGroup = currentOffsetFromBottom + trackInfoDictionary[groupInfo.TrackId].OffsetFromBottom; // bottom of this container
				var info = GetTargetInfo(groupInfo, offsetGroup);
				if (info != null)
				{
					return info;
				}
			}
			// No expanded group claimed the point, so it resolves to a track in this host.
			var trackId = TrackAtOffset(offsetWithinMediaListHost, trackInfoDictionary);
			return new TargetInfo
			{
				MediaListHostUnderTarget = currentMediaListHost,
				TrackIdUnderTarget = trackId,
				OffsetFromBottomOfMediaListHost = offsetWithinMediaListHost
			};
		}

		/// <summary>
		/// Checks collapsed groups whose time span includes the target, with the end exclusive, in
		/// track-index order. The first group, other than the one being moved, whose height
		/// contains the offset is recorded, its drop zone is tested, and the search stops.
		/// </summary>
		private TargetInfo GetCollapseGroupInfo(TargetInfo targetInfo)
		{
			long mixerTimeOfTarget = GlobalTimeInMixerTime(targetInfo.MediaListHostUnderTarget.MixerId);
			var collapsedGroupsUnderTarget =
						from collapsedGroup in MediaProvider.MediaList(targetInfo.MediaListHostUnderTarget.MixerId).OfType<GroupViewModel>()
						where (collapsedGroup.StartTimeNoOffset <= mixerTimeOfTarget && collapsedGroup.StartTimeNoOffset + collapsedGroup.Duration > mixerTimeOfTarget && !collapsedGroup.IsGroupExpanded)
						orderby collapsedGroup.TrackIndex
						select collapsedGroup;
			// Cleared first so earlier values never survive a miss.
			targetInfo.collapsedGroupUnderTarget = null;
			targetInfo.collapsedGroupWithDropZoneUnderTarget = null;

			var trackInfoDictionary = targetInfo.MediaListHostUnderTarget.TrackInfoDictionary;

			foreach (var group in collapsedGroupsUnderTarget)
			{

				if (!IsDraggingIntoSelf(group))
				{
					var trackInfo = trackInfoDictionary[group.TrackId];
					var topMostOffset = trackInfo.OffsetFromBottom + group.TotalHeight; // topmost

					if (targetInfo.OffsetFromBottomOfMediaListHost >= trackInfo.OffsetFromBottom && targetInfo.OffsetFromBottomOfMediaListHost < topMostOffset)
					{
						targetInfo.collapsedGroupUnderTarget = group;
					}

					if (targetInfo.collapsedGroupUnderTarget != null)
					{
						double offsetFromBottomOfThisGroup = targetInfo.OffsetFromBottomOfMediaListHost - trackInfo.OffsetFromBottom;
						// CollapsedGroupDropZoneRect.Y counts down from the group's top, so it is
						// turned into offsets from the bottom. With TotalHeight 60, Y 20 and
						// Height 30, the zone spans 10 to 40, and an offset of 25 inside the group
						// hits it.
						double topOfContentsFromBottom = group.TotalHeight - group.CollapsedGroupDropZoneRect.Y;
						double topOfDropOffsetFromBottom = topOfContentsFromBottom - group.CollapsedGroupDropZoneRect.Height;

						if (offsetFromBottomOfThisGroup >= topOfDropOffsetFromBottom && offsetFromBottomOfThisGroup < topOfContentsFromBottom)
						{
							targetInfo.collapsedGroupWithDropZoneUnderTarget = group;
						}
						break;
					}
				}
			}

			return targetInfo;
		}

		/// <summary>
		/// Uses the same time and height test as the collapsed-group search but over every media
		/// item, and records the first hit by track index.
		/// </summary>
		private TargetInfo GetMediaUnderTargetInfo(TargetInfo targetInfo)
		{
			long mixerTimeOfTarget = GlobalTimeInMixerTime(targetInfo.MediaListHostUnderTarget.MixerId);
			var mediaUnderTarget =
						from media in MediaProvider.MediaList(targetInfo.MediaListHostUnderTarget.MixerId)
						where (media.StartTimeNoOffset <= mixerTimeOfTarget && media.StartTimeNoOffset + media.Duration > mixerTimeOfTarget)
						orderby media.TrackIndex
						select media;
			targetInfo.MediaUnderTarget = null;
			var trackInfoDictionary = targetInfo.MediaListHostUnderTarget.TrackInfoDictionary;

			foreach (var media in mediaUnderTarget)
			{
				var trackInfo = trackInfoDictionary[media.TrackId];
				var topMostOffset = trackInfo.OffsetFromBottom + media.TotalHeight; // topmost
				if (targetInfo.OffsetFromBottomOfMediaListHost >= trackInfo.OffsetFromBottom && targetInfo.OffsetFromBottomOfMediaListHost < topMostOffset)
				{
					targetInfo.MediaUnderTarget = media;
					break;
				}
			}

			return targetInfo;
		}

		/// <summary>
		/// Result of a lookup; an OffsetFromBottomOfMediaListHost of -1 or double.MaxValue marks a
		/// point clamped below or above the host's tracks.
		/// </summary>
		public class TargetInfo
		{
			public IMediaListHost MediaListHostUnderTarget { get; set; }
			public double OffsetFromBottomOfMediaListHost { get; set; }
			public ObjectId TrackIdUnderTarget { get; set; }
			public GroupViewModel collapsedGroupUnderTarget { get; set; }
			public GroupViewModel collapsedGroupWithDropZoneUnderTarget { get; set; }
			public MediaViewModelBase MediaUnderTarget { get; set; }
		}
	}
}
