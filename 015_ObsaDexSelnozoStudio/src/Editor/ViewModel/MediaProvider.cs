/*
 * Keeps in-memory indexes of editor media view models by media id, by owning mixer, by track and
 * by host mixer id, so that nested media can find the hosts above them. Add, remove and move calls
 * update these indexes together under one lock and then raise MediaByMixerDictionaryChanged. When
 * a host is removed, its children are parked in a separate zombie index keyed by the old mixer id,
 * so later removals or moves can still find them. The time helpers walk from a media item up
 * through nested hosts to the timeline, adding offsets to convert between global and
 * mixer-relative times.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObsaDex.SelnozoStudio.EditorDataTypes;

using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
	/// <summary>
	/// 	Allows lookup of MediaViewModels based on their MediaId's or Owner 
	/// 	information.
	/// 
	/// 	MediaViewModel needs to know primary or secondary information about the media 
	/// 	owner track.  Currently MediaViewModel does not know anything about the track 
	/// 	that ownes it.  In addition to the track, it also needs to reference the 
	/// 	mixer that owns it.  This is accomplished by reading a unique list of tracks 
	/// 	and mixers from the snippet for traversal / reading purposes.
	/// </summary>
	public class MediaProvider
	{		
		//---------------------------------------------------------------------
		#region Private Properties
		//---------------------------------------------------------------------
		private object _dataLock = new object();

		/// <summary>
		/// Index keyed by MediaId; Dictionary.Add throws on a duplicate id, so each media id can be
		/// added only once.
		/// </summary>
		private Dictionary<ObjectId, MediaViewModelBase> AllMediaDictionary { get; set; }
		private Dictionary<ObjectId, ObservableCollection<MediaViewModelBase>> 
			MediaByMixerDictionary { get; set; }
		private Dictionary<ObjectId, ObservableCollection<MediaViewModelBase>> 
			MediaByTrackDictionary { get; set; }
		/// <summary>
		/// Children of hosts that were removed while they still had children, keyed by the dead
		/// host's mixer id, so RemoveMedia and MoveMediaToNewMixer can still find them.
		/// </summary>
		private Dictionary<ObjectId, ObservableCollection<MediaViewModelBase>>
			ZombieMediaDictionary { get; set; }
		/// <summary>
		/// Maps a mixer id to the host that owns media under it; the root host stays registered
		/// after ResetAll.
		/// </summary>
		private Dictionary<ObjectId, IMediaListHost> MediaListHostDictionary { get; set; }
		private IMediaListHost _rootMediaListHost { get; set; }

		/// <summary>
		/// Shared empty collection that MediaListOnTrack returns for unknown tracks, instead of a
		/// new one each call.
		/// </summary>
		private ObservableCollection<MediaViewModelBase> _emptyMediaList =
			new ObservableCollection<MediaViewModelBase>();
		#endregion

		//---------------------------------------------------------------------
		#region Public Methods
		//---------------------------------------------------------------------
		public enum MediaPropertyName
		{ 
			IsLocked, IsHidden
		};
		/// <summary>
		/// Seeds the root host's child list and host entry, so media added to the root mixer always
		/// finds a list and a host.
		/// </summary>
		public MediaProvider(IMediaListHost rootMediaListHost)
		{
			_rootMediaListHost = rootMediaListHost;
			AllMediaDictionary = new Dictionary<ObjectId, MediaViewModelBase>();
			MediaByMixerDictionary =
				new Dictionary<ObjectId, ObservableCollection<MediaViewModelBase>>();
			MediaByTrackDictionary =
				new Dictionary<ObjectId, ObservableCollection<MediaViewModelBase>>();
			ZombieMediaDictionary = new Dictionary<ObjectId, ObservableCollection<MediaViewModelBase>>();
			InitializeNewMediaList(rootMediaListHost.MixerId);
			MediaListHostDictionary = new Dictionary<ObjectId, IMediaListHost>();
			MediaListHostDictionary.Add(rootMediaListHost.MixerId, rootMediaListHost);
		}
		public IMediaListHost RootMediaListHost
		{
			get { return _rootMediaListHost; }
		}
		public IEnumerable<IMediaListHost> MediaListHosts
		{
			get
			{
				return MediaListHostDictionary.Values;
			}
		}
		/// <summary>
		/// Disposes and removes every media in each live mixer list, then empties all indexes and
		/// re-registers only the root host and its empty list. Media are collected into a separate
		/// list first, because removing them while enumerating the ObservableCollection would
		/// throw.
		/// </summary>
		public void ResetAll()
		{
			lock (_dataLock)
			{
				foreach (KeyValuePair<ObjectId, ObservableCollection<MediaViewModelBase>> pair in MediaByMixerDictionary)
				{
					List<MediaViewModelBase> mediaToDelete = new List<MediaViewModelBase>();
					foreach (MediaViewModelBase media in pair.Value)
					{
						media.Dispose();
						mediaToDelete.Add(media);
					}

					foreach (MediaViewModelBase deleteMedia in mediaToDelete)
					{
						pair.Value.Remove(deleteMedia);
					}
				}
				this.MediaByMixerDictionary.Clear();					
				this.MediaByTrackDictionary.Clear();				
				this.ZombieMediaDictionary.Clear();
				this.MediaListHostDictionary.Clear();
				this.AllMediaDictionary.Clear();

				this.InitializeNewMediaList(RootMediaListHost.MixerId);
				this.MediaListHostDictionary.Add(RootMediaListHost.MixerId, RootMediaListHost);
			}
			this.OnMediaDictionaryChanged(new EventArgs());
		}
		/// <summary>
		/// A new media takes its start trim from its parent host; a root or unknown mixer gives 0.
		/// It is then added to the mixer and track lists, creating them when missing. If the media
		/// is itself a host, it is registered with an empty child list. A repeated host mixer id or
		/// media id makes Dictionary.Add throw.
		/// </summary>
		public void AddMedia(ObjectId mixerId, MediaViewModelBase mediaVM)
		{
			lock (_dataLock)
			{
				MediaHostOnTimelineViewModel mediaHostOnTimelineVM = MediaListHostWithMixerId(mixerId) as MediaHostOnTimelineViewModel;
				if (mediaHostOnTimelineVM == null)
				{
					mediaVM.StartTrimOffset = 0;
				}
				else
				{
					mediaVM.StartTrimOffset = mediaHostOnTimelineVM.MediaHostStartTrim;
				}



				if (!this.MediaByMixerDictionary.ContainsKey(mixerId))
				{
					this.MediaByMixerDictionary.Add(
						mixerId,
						new ObservableCollection<MediaViewModelBase>());
				}
				this.MediaByMixerDictionary[mixerId].Add(mediaVM);

				ObjectId trackId = mediaVM.TrackId;
				if (!this.MediaByTrackDictionary.ContainsKey(trackId))
				{
					this.MediaByTrackDictionary.Add(
						trackId,
						new ObservableCollection<MediaViewModelBase>());
				}
				this.MediaByTrackDictionary[trackId].Add(mediaVM);
				
				// add the new mixerId to the IMediaListHost dictionary
				if (mediaVM is IMediaListHost)
				{
					IMediaListHost mediaListHost = (IMediaListHost)mediaVM;
					this.MediaListHostDictionary.Add(mediaListHost.MixerId, mediaListHost);
					if (!this.MediaByMixerDictionary.ContainsKey(mediaListHost.MixerId))
					{
						this.MediaByMixerDictionary.Add(
								mediaListHost.MixerId,
								new ObservableCollection<MediaViewModelBase>());
					}
				}

				this.AllMediaDictionary.Add(
					mediaVM.MediaId,
					mediaVM);

				// Only nested additions refresh the siblings' visible start and end offsets, since
				// those depend on the host's trim.
				if (mediaHostOnTimelineVM != null)
				{
					this.UpdateVisibleStartTimePixelOffsetOfChildren(mediaHostOnTimelineVM);
					this.UpdateVisibleEndPixelOffsetOfChildren(mediaHostOnTimelineVM);
				}
			}
			this.OnMediaDictionaryChanged(new EventArgs());
		}
        /// <summary>
        /// Removes one media from a dead host's parked children, and drops the key once none are
        /// left.
        /// </summary>
        private void ShootAtZombie(ObjectId zombieMixerId,MediaViewModelBase mediaTarget)
        {
            if (!ZombieMediaDictionary.ContainsKey(zombieMixerId))
            {
                return;
            }
            ZombieMediaDictionary[zombieMixerId].Remove(mediaTarget);
            
            if(ZombieMediaDictionary[zombieMixerId].Count == 0)
            {
                ZombieMediaDictionary.Remove(zombieMixerId);
            }
        }
        /// <summary>
        /// Precondition: the mixer id must still be in MediaByMixerDictionary. Copies the children
        /// into a new zombie collection, then clears the live list, which observers see as a
        /// CollectionChanged reset. An empty list parks nothing, so no zombie entry appears.
        /// </summary>
        private void ApplyZombieBite(ObjectId mixerIdToZombify)
        {
            if (MediaByMixerDictionary[mixerIdToZombify].Count == 0)
            {
                return;
            }
            var zombifiedMediaCollection = new ObservableCollection<MediaViewModelBase>();
            foreach (var deadMedia in MediaByMixerDictionary[mixerIdToZombify])
            {
                zombifiedMediaCollection.Add(deadMedia);
            }

            // Throws if this mixer id is already parked in the zombie index.
            ZombieMediaDictionary.Add(mixerIdToZombify, zombifiedMediaCollection);
            MediaByMixerDictionary[mixerIdToZombify].Clear();
        }
		private void RemoveMediaListHost(IMediaListHost mediaListHost)
		{
			// Order matters: the host is unregistered and its children parked before the live key
			// is removed, because ApplyZombieBite reads that key.
			this.MediaListHostDictionary.Remove(mediaListHost.MixerId);
            // remove the main child collection from MediaByMixerDictionary:
            ApplyZombieBite(mediaListHost.MixerId);

            this.MediaByMixerDictionary.Remove(mediaListHost.MixerId);
		}
		/// <summary>
		/// Looks in the live mixer list first, then the zombie list; if neither has the id, mediaVM
		/// stays null and no host cleanup runs. The track and id indexes are then cleaned
		/// independently of that lookup.
		/// </summary>
		public void RemoveMedia(ObjectId mixerId, ObjectId trackId, ObjectId mediaId)
		{
			lock (_dataLock)
			{
				MediaViewModelBase mediaVM = null;
				if (MediaByMixerDictionary.ContainsKey(mixerId))
				{
					mediaVM =
						(from x in this.MediaByMixerDictionary[mixerId]
						where x.MediaId == mediaId
						 select x).FirstOrDefault();
					this.MediaByMixerDictionary[mixerId].Remove(mediaVM);
				}
                else if(ZombieMediaDictionary.ContainsKey(mixerId))
                {
                    mediaVM =
                        (from media in this.ZombieMediaDictionary[mixerId]
                         where media.MediaId == mediaId
                         select media).FirstOrDefault();
                    ShootAtZombie(mixerId, mediaVM);
                }

				// if mediaVM was a IMediaListHost, we need to clean up child
				// relationships associated with that MixerId
				if (mediaVM is IMediaListHost)
				{
					this.RemoveMediaListHost(mediaVM as IMediaListHost);
				}

				if (MediaByTrackDictionary.ContainsKey(trackId))
				{
					// mediaVM is reassigned here from the track index; the mixer-side lookup has
					// already been used for host cleanup.
					mediaVM =
						(from x in this.MediaByTrackDictionary[trackId]
						where x.MediaId == mediaId
						 select x).FirstOrDefault();
					if (mediaVM != null)
					{
						this.MediaByTrackDictionary[trackId].Remove(mediaVM);
						if (this.MediaByTrackDictionary[trackId].Count < 1)
						{
							this.MediaByTrackDictionary.Remove(trackId);
						}
					}
				}

				if (AllMediaDictionary.ContainsKey(mediaId))
				{
					this.AllMediaDictionary.Remove(mediaId);
				}
			}
			this.OnMediaDictionaryChanged(new EventArgs());
		}
		/// <summary>
		/// Updates only the track index, dropping the old track's key when it becomes empty; it
		/// raises no change event.
		/// </summary>
		public void MoveMediaToNewTrack(
			MediaViewModelBase mediaVM,
			ObjectId oldTrackId,
			ObjectId newTrackId)
		{

			lock (_dataLock)
			{
				if (MediaByTrackDictionary.ContainsKey(oldTrackId))
				{
					MediaByTrackDictionary[oldTrackId].
						Remove(mediaVM);
					if (MediaByTrackDictionary[oldTrackId].Count < 1)
					{
						MediaByTrackDictionary.Remove(oldTrackId);
					}
				}
				if (!MediaByTrackDictionary.ContainsKey(newTrackId))
				{
					MediaByTrackDictionary.Add(
						newTrackId,
						new ObservableCollection<MediaViewModelBase>());
				}
				this.MediaByTrackDictionary[newTrackId].Add(mediaVM);
			}
		}
		/// <summary>
		/// Silently does nothing when the target mixer is unknown. The source may be a live or a
		/// zombie list. The track and host indexes are left untouched, and the start trim is
		/// re-derived from the new parent host, or 0 at the root.
		/// </summary>
		public void MoveMediaToNewMixer(
			MediaViewModelBase mediaVM,
			ObjectId oldMixerId,
			ObjectId newMixerId)
		{
			lock (_dataLock)
			{
				if(!MediaByMixerDictionary.ContainsKey(newMixerId))
				{
					return;
				}
				if (MediaByMixerDictionary.ContainsKey(oldMixerId))
				{
					MediaByMixerDictionary[oldMixerId].
						Remove(mediaVM);		
				}
                else if(ZombieMediaDictionary.ContainsKey(oldMixerId))
                {
                    ShootAtZombie(oldMixerId, mediaVM);
                }
				MediaByMixerDictionary[newMixerId].
					Add(mediaVM);

				MediaHostOnTimelineViewModel mediaHostOnTimelineVM = MediaListHostWithMixerId(newMixerId) as MediaHostOnTimelineViewModel;
				if (mediaHostOnTimelineVM == null)
				{
					mediaVM.StartTrimOffset = 0;
				}
				else
				{
					mediaVM.StartTrimOffset = mediaHostOnTimelineVM.MediaHostStartTrim;
				}
			}
			this.OnMediaDictionaryChanged(new EventArgs());
		}
        /// <summary>
        /// True only when the mixer has both a live child list and a registered host; a removed
        /// host's zombie id is inactive.
        /// </summary>
        public bool IsMixerIdActive(ObjectId mixerId)
		{
			lock (_dataLock)
			{
				return 
					(this.MediaByMixerDictionary.ContainsKey(mixerId) == true) &&
					(this.MediaListHostDictionary.ContainsKey(mixerId) == true);
			}
		}
        /// <summary>
        /// Returns the stored list only when it creates it; for an existing mixer id it returns a
        /// new detached empty collection, so additions to that return are not indexed.
        /// </summary>
        public ObservableCollection<MediaViewModelBase>
			InitializeNewMediaList(ObjectId mixerId)
		{
			
			lock (_dataLock)
			{
				if (MediaByMixerDictionary.ContainsKey(mixerId))
				{
					return new ObservableCollection<MediaViewModelBase>();
				}
					this.MediaByMixerDictionary.Add(
						mixerId,
						new ObservableCollection<MediaViewModelBase>());
					return this.MediaByMixerDictionary[mixerId];				
			}
		}
		/// <summary>
		/// Unknown mixers get a fresh detached empty collection on every call, so callers cannot
		/// add media through it.
		/// </summary>
		public ObservableCollection<MediaViewModelBase> 
			MediaList(ObjectId mixerId)
		{
			lock (_dataLock)
			{
				if (!this.MediaByMixerDictionary.ContainsKey(mixerId))
				{
					return new ObservableCollection<MediaViewModelBase>();
				}
				return this.MediaByMixerDictionary[mixerId];
			}
		}
		/// <summary>
		/// Returns a snapshot list built under the lock, so the caller can iterate it while the
		/// dictionaries change.
		/// </summary>
		public List<MediaViewModelBase> SelectedMedia()
		{
			List<MediaViewModelBase> selectedMedia = new List<MediaViewModelBase>();
			lock (_dataLock)
			{
				foreach (KeyValuePair<ObjectId, MediaViewModelBase> pair in
					this.AllMediaDictionary)
				{
					if (pair.Value.IsSelected)
					{
						selectedMedia.Add(pair.Value);
					}
				}
			}
			return selectedMedia;
		}
		/// <summary>
		/// Change the IMediaListHost.MixerId whenever the media is moved 
		/// to another track. Currently, only PIP and Transition can be 
		/// moved into a different track thus they're the only ones using 
		/// this method.
		/// </summary>
		public void ChangeMixerIdOfMediaListHost(
			ObjectId oldMixerId, ObjectId newMixerId)
		{
			lock (_dataLock)
			{
				// Moves the child list to the new key; if the new key already has a list, that
				// list is kept and the old one is dropped.
				if (MediaByMixerDictionary.ContainsKey(oldMixerId))
				{
					ObservableCollection<MediaViewModelBase> oldMixerDictValue =
						MediaByMixerDictionary[oldMixerId];
					if (!MediaByMixerDictionary.ContainsKey(newMixerId))
					{
						this.MediaByMixerDictionary.Add(newMixerId, oldMixerDictValue);
					}
					this.MediaByMixerDictionary.Remove(oldMixerId);
				}
				// Adds before removing, so a newMixerId that is already registered makes
				// Dictionary.Add throw with the old entry still in place. The host's own MixerId
				// property is not changed here.
				if (MediaListHostDictionary.ContainsKey(oldMixerId))
				{
					IMediaListHost mixerDictIMediaListHostValue =
						MediaListHostDictionary[oldMixerId];

					this.MediaListHostDictionary.Add(newMixerId,
						mixerDictIMediaListHostValue);
					this.MediaListHostDictionary.Remove(oldMixerId);
				}
			}
			this.OnMediaDictionaryChanged(new EventArgs());
		}
		public ObservableCollection<MediaViewModelBase> 
			MediaListOnTrack(ObjectId trackId)
		{
			lock (_dataLock)
			{
				if (MediaByTrackDictionary.ContainsKey(trackId))
				{
					return this.MediaByTrackDictionary[trackId];
				}
				return _emptyMediaList;
			}
		}
		/// <summary>
		/// Returns null for an unknown media id.
		/// </summary>
		public virtual MediaViewModelBase MediaFromId(ObjectId mediaId)
		{
			lock (_dataLock)
			{
				MediaViewModelBase mediaVM = null;
				if (AllMediaDictionary.ContainsKey(mediaId))
				{
					mediaVM = this.AllMediaDictionary[mediaId];				
				}
				return mediaVM;
			}
		}
		/// <summary>
		/// Returns null when no host is registered for the mixer id.
		/// </summary>
		public IMediaListHost MediaListHostWithMixerId(ObjectId mixerId)
		{
			IMediaListHost mixerDictIMediaListHostValue;
			lock (_dataLock)
			{
				MediaListHostDictionary.TryGetValue(
					mixerId, out mixerDictIMediaListHostValue);
			}
			return mixerDictIMediaListHostValue;
		}
		/// <summary>
		/// Calculates the full starttime of the media by walking all mixers up
		/// to the timline, and adding up the start times of the media on those
		/// mixers.
		/// </summary>
		public long GlobalStartTimeOfMedia(
			MediaViewModelBase media,
			bool visibleStart = false)
		{
			// Recurses through each enclosing host until it reaches the timeline, where the
			// media's own StartTime ends the walk. For example, a media with ParentedStartTime 50
			// in a host that starts at 100 on the timeline yields 150. An unregistered mixer, or a
			// host of any other type, yields 0.
			ObjectId mixId = media.ParentMixerId;
			IMediaListHost mixer = this.MediaListHostWithMixerId(mixId);
			if (mixer == null)
			{
				return 0;
			}
			if (mixer is TimelineViewModel)
			{
				// We do not want to consider the stitchedmediaviewmodel's trim
				// amount here.  This is to keep the startTimes of the containing
				// medium correct within the framework of the stitchedmedium.
				return media.StartTime; 
			}

			MediaHostOnTimelineViewModel mediaHostOnTimelineVM = mixer as MediaHostOnTimelineViewModel;
			if (mediaHostOnTimelineVM != null)
			{
				long globalTime = this.GlobalStartTimeOfMedia(mediaHostOnTimelineVM, visibleStart);
				// In visible mode the parented start counts only when StartTime is positive, and a
				// stitched parent also adds its VisibleStartTime.
				if (visibleStart)
				{
					if (media.StartTime > 0)
					{
						globalTime += media.ParentedStartTime;
					}
					if (media.ParentMedia is StitchedMediaViewModel)
					{
						globalTime += media.ParentMedia.VisibleStartTime;
					}
				}
				else
				{
					globalTime += media.ParentedStartTime;
				}
				return globalTime;
			}
	
			return 0;
		}
		public long GlobalTimeToMixerTime(
			long globalTime, ObjectId mixerId)
		{
			// Converts a global time into the mixer's local time by subtracting the host's global
			// start and adding back its trim. For example, global 1000, host start 400 and trim 30
			// give 630. The cast is direct, so a host of another type throws, while a null host
			// returns 0.
			IMediaListHost iMediaListHost = 
				this.MediaListHostWithMixerId(mixerId);
			if (iMediaListHost is TimelineViewModel)
			{
				return globalTime;
			}
			MediaHostOnTimelineViewModel mediaHostOnTimelineVM = (MediaHostOnTimelineViewModel)iMediaListHost;
			if (mediaHostOnTimelineVM == null)
			{
				return 0;
			}
			return
				globalTime -
				GlobalStartTimeOfMedia(mediaHostOnTimelineVM)
				+ mediaHostOnTimelineVM.MediaHostStartTrim;
		}
		/// <summary>
		/// Same as GlobalTimeToMixerTime, but the trim is scaled by the host's Stretch and
		/// truncated. For example, trim 30 and Stretch 2 add 60.
		/// </summary>
		public long GlobalTimeToParentNoTrimParametricTime(
			long globalTime, ObjectId mixerId)
		{
			IMediaListHost iMediaListHost =
				this.MediaListHostWithMixerId(mixerId);
			if (iMediaListHost is TimelineViewModel)
			{
				return globalTime;
			}
			MediaHostOnTimelineViewModel mediaHostOnTimelineVM = (MediaHostOnTimelineViewModel)iMediaListHost;
			if (mediaHostOnTimelineVM == null)
			{
				return 0;
			}
			return
				globalTime -
				GlobalStartTimeOfMedia(mediaHostOnTimelineVM)
				+ (long)(mediaHostOnTimelineVM.MediaHostStartTrim * 
					mediaHostOnTimelineVM.Stretch);
		}
		/// <summary>
		/// Gives a non-positive offset of a child's start relative to its host's visible start, in
		/// the child's unstretched time. Media directly on the timeline, or with mixer id -1, get
		/// 0. The host's visible start is recomputed first when it is dirty.
		/// </summary>
		public long VisibleStartTimeOfMedia(MediaViewModelBase media)
		{
			ObjectId mixId = media.ParentMixerId;
			if (mixId == -1)
			{
				return 0;
			}
			IMediaListHost mixer = this.MediaListHostWithMixerId(mixId);
			if (mixer == null)
			{
				return 0;
			}
			if (mixer is TimelineViewModel)
			{
				return 0;
			}
			MediaHostOnTimelineViewModel mediaHostOnTimelineVM = mixer as MediaHostOnTimelineViewModel;
			if (mediaHostOnTimelineVM != null)
			{
				if (mediaHostOnTimelineVM.VisibleStartTimeDirty)
				{
					mediaHostOnTimelineVM.UpdateVisibleStartTime(false);
				}
				// With VisibleStartTime 100 and Stretch 2 the visible point is 50. StartTime -10
				// gives 40, StartTime 20 gives -30, and StartTime 50 or more falls through to 0.
				if (media.StartTime < 0)
				{
					return
						(long)(mediaHostOnTimelineVM.VisibleStartTime / mediaHostOnTimelineVM.Stretch 
						+ media.StartTime);
				}
				else if (media.StartTime < Math.Abs((long)(mediaHostOnTimelineVM.VisibleStartTime / mediaHostOnTimelineVM.Stretch)))
				{
					return -(Math.Abs((long)(mediaHostOnTimelineVM.VisibleStartTime / mediaHostOnTimelineVM.Stretch)) - media.StartTime);
				}
			}
			return 0;
		}
		/// <summary>
		/// Gives how far the child's EndTime extends past the host's InternalVisibleEndTime, or 0
		/// when it does not. For example, EndTime 500 and internal end 420 give 80. The host's end
		/// offset is refreshed first when it is dirty.
		/// </summary>
		public long VisibleEndOffsetOfMedia(MediaViewModelBase media)
		{
			ObjectId mixId = media.ParentMixerId;
			if (mixId == -1)
			{
				return 0;
			}
			IMediaListHost mixer = this.MediaListHostWithMixerId(mixId);
			if (mixer == null)
			{
				return 0;
			}
			if (mixer is TimelineViewModel)
			{
				return 0;
			}
			MediaHostOnTimelineViewModel mediaHostOnTimelineVM = mixer as MediaHostOnTimelineViewModel;
			if (mediaHostOnTimelineVM != null)
			{
				if (mediaHostOnTimelineVM.VisibleEndOffsetDirty)
				{
					mediaHostOnTimelineVM.UpdateVisibleEndOffset(false);
				}
				if (media.EndTime > mediaHostOnTimelineVM.InternalVisibleEndTime)
				{
					return media.EndTime - mediaHostOnTimelineVM.InternalVisibleEndTime;
				}
			}
			return 0;
		}
		/// <summary>
		/// Two passes: every descendant, through nested hosts, is marked dirty first, and only then
		/// do the direct children recompute. Each child therefore sees its whole subtree already
		/// invalidated.
		/// </summary>
		public void UpdateVisibleStartTimePixelOffsetOfChildren(IMediaListHost mediaListHost)
		{
			InvalidateUpdateVisibleStartTimePixelOffsetOfChildrenRecursively(mediaListHost);
			UpdateVisibleStartTimePixelOffsetOfChildrenRecursively(mediaListHost);		
		}
		private void InvalidateUpdateVisibleStartTimePixelOffsetOfChildrenRecursively(IMediaListHost mediaListHost)
		{
			foreach (MediaViewModelBase media in MediaList(mediaListHost.MixerId))
			{
				media.InvalidateVisibleStartTime();
				if (media is MediaHostOnTimelineViewModel)
				{
					this.InvalidateUpdateVisibleStartTimePixelOffsetOfChildrenRecursively((MediaHostOnTimelineViewModel)media);
				}
			}
		}
		/// <summary>
		/// Only the direct children are updated; each passes its own dirty flag.
		/// </summary>
		private void UpdateVisibleStartTimePixelOffsetOfChildrenRecursively(IMediaListHost mediaListHost)
		{
			foreach (MediaViewModelBase media in MediaList(mediaListHost.MixerId))
			{
				media.UpdateVisibleStartTime(media.VisibleStartTimeDirty);
			}
		}
		/// <summary>
		/// Same two-pass invalidate-then-update order as the start-time version, applied to end
		/// offsets.
		/// </summary>
		public void UpdateVisibleEndPixelOffsetOfChildren(IMediaListHost mediaListHost)
		{
			InvalidateUpdateVisibleEndPixelOffsetOfChildrenRecursively(mediaListHost);
			UpdateVisibleEndPixelOffsetOfChildrenRecursively(mediaListHost);
		}
		private void InvalidateUpdateVisibleEndPixelOffsetOfChildrenRecursively(IMediaListHost mediaListHost)
		{
			foreach (MediaViewModelBase media in MediaList(mediaListHost.MixerId))
			{
				media.InvalidateVisibleEndOffset();
				if (media is MediaHostOnTimelineViewModel)
				{
					this.InvalidateUpdateVisibleEndPixelOffsetOfChildrenRecursively((MediaHostOnTimelineViewModel)media);
				}
			}
		}
		private void UpdateVisibleEndPixelOffsetOfChildrenRecursively(IMediaListHost mediaListHost)
		{
			foreach (MediaViewModelBase media in MediaList(mediaListHost.MixerId))
			{
				media.UpdateVisibleEndOffset(media.VisibleEndOffsetDirty);
			}
		}

		/// <summary>
		/// Sets the flag on every media of the track and on all media nested inside any hosts among
		/// them. It reads the track index without taking the lock.
		/// </summary>
		public void SetPropertyOnMediaOnTrack(
			ObjectId trackId, MediaPropertyName propName, bool propValue)
		{
			if (!MediaByTrackDictionary.ContainsKey(trackId))
				return;
			ObservableCollection<MediaViewModelBase> trackMedia = MediaByTrackDictionary[trackId];
			foreach (MediaViewModelBase media in trackMedia)
			{
				SetMediaPropertyRecursively(media, propName, propValue);			
			}
		}
		private void SetMediaPropertyRecursively(
			MediaViewModelBase media, MediaPropertyName propName, bool propValue)
		{
			if (propName == MediaPropertyName.IsLocked)
			{
				media.IsLocked = propValue;
			}
			if (propName == MediaPropertyName.IsHidden)
			{
				media.IsHidden = propValue;
			}
			//Drill down if track media
			if (!(media is MediaHostOnTimelineViewModel))
			{
				return;
			}
			MediaHostOnTimelineViewModel mediaHost = (MediaHostOnTimelineViewModel)media;
			foreach (MediaViewModelBase mediaOnHost in MediaList(mediaHost.MixerId))
			{
				SetMediaPropertyRecursively(mediaOnHost, propName, propValue);
			}
		}
		/// <summary>
		/// Returns the last media in the track list whose half-open range [start, start + duration)
		/// contains the frame, or null. For a stitched parent the trim is subtracted and then
		/// scaled. For example, start 100, trim 20, ParentStretch 1.5 and duration 40 give [120,
		/// 180).
		/// </summary>
		public MediaViewModelBase MediaAtFrame(
			ObjectId trackId, long relativeFrame, bool transitionAdjust = false)
		{
			// Fetched before taking the lock; MediaListOnTrack takes the same lock itself.
			ObservableCollection<MediaViewModelBase> mediaList = MediaListOnTrack(trackId);
			MediaViewModelBase ret = null;
			lock (_dataLock)
			{
				foreach (MediaViewModelBase media in mediaList)
				{
					double startTime = transitionAdjust ? media.StartTimeNoOffset : media.StartTimeNoAdjust;
					double duration = transitionAdjust ? media.Duration : media.DurationNoAdjust;
					if (media.ParentMedia is StitchedMediaViewModel)
					{
						startTime -= media.StartTrimOffset;
						startTime *= media.ParentStretch;
						duration *= media.ParentStretch;
					}
					double start = startTime;
					double end = startTime + duration;
					bool isFrame = start <= relativeFrame && relativeFrame < end;
					if (isFrame)
					{
						ret = media;
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Probes the frame just before the media's unadjusted start on the same track. On the root
		/// timeline, a media starting at 0 has no predecessor and gets null.
		/// </summary>
		public MediaViewModelBase MediaDirectlyBeforeMedia(ObjectId mediaId)
		{
			MediaViewModelBase media = MediaFromId(mediaId);
			if (media == null)
			{
				return null;
			}
			long testFrame = media.StartTimeNoAdjust - 1;
			//Check at timeline
			if (media.ParentMixerId == _rootMediaListHost.MixerId)
			{
				if (testFrame < 0)
				{
					return null;
				}
			}
			return MediaAtFrame(media.TrackId, testFrame);
		}
		/// <summary>
		/// Probes frame start + duration + 1 on the same track; for example, start 100 and duration
		/// 50 probe frame 151.
		/// </summary>
		public MediaViewModelBase MediaDirectlyAfterMedia(ObjectId mediaId)
		{
			MediaViewModelBase media = MediaFromId(mediaId);
			if (media == null)
			{
				return null;
			}
			long testFrame = media.StartTimeNoAdjust + media.DurationNoAdjust + 1;
			return MediaAtFrame(media.TrackId, testFrame);
		}
		/// <summary>
		/// Returns null for an unknown id; otherwise returns the media's own zoom collection, not a
		/// copy.
		/// </summary>
		public ObservableCollection<ZoomObjectViewModel> getZoomListOnMedia(
			ObjectId mediaId)
		{
			MediaViewModelBase media = MediaFromId(mediaId);
			if (media == null)
			{
				return null;
			}
			return media.ZoomList;
		}
		/// <summary>
		/// Iterates a ToList snapshot of all media without taking the lock, collecting the selected
		/// zooms into a new collection.
		/// </summary>
		public ObservableCollection<ZoomObjectViewModel> getAllSelectedZooms()
		{
			ObservableCollection<ZoomObjectViewModel>  selectedZooms =
				new ObservableCollection<ZoomObjectViewModel>();

			AllMediaDictionary.ToList().ForEach(mediaPair =>
			{
				mediaPair.Value.ZoomList.Where(
					zoom => zoom.IsSelected == true).ToList().ForEach(
						tempZoom => selectedZooms.Add(tempZoom));
			});

			return selectedZooms;
		}
		//---------------------------------------------------------------------
		#endregion
		/// <summary>
		/// This event is based off of the observableCollections inside the MediaByMixerDictionary. Any Observable collection inside there can be watched for these changes with a CollectionChanged event handler.
		/// </summary>
		
		public event EventHandler MediaByMixerDictionaryChanged;

		/// <summary>
		/// Invoked after ResetAll, AddMedia, RemoveMedia, MoveMediaToNewMixer and
		/// ChangeMixerIdOfMediaListHost, outside the lock, so handlers can call back into the
		/// provider.
		/// </summary>
		protected virtual void OnMediaDictionaryChanged(EventArgs e)
		{
			if (MediaByMixerDictionaryChanged != null)
				MediaByMixerDictionaryChanged(this, e);
		}
	}
}
