/*
 * Turns native track callbacks into managed events. Each handler reads a native info block, or a
 * native vector of them, through the pointers it receives. It fills a new EditorInterfaces
 * event-args object from those fields, casting integer ids to ObjectId and converting wide strings
 * with Module1.WideStringToManaged, then raises the matching event on this gate. No handler stores
 * a pointer, so everything an event carries is read out while the native call is still running.
 * SetReporter passes the delegates for these handlers, with the reporter pointer, to HandCallbacks
 * under the name TrackReporter.
 */
using System.Collections.Generic;
using CSMediaLib;
using EditorMediaLib;
using EditorDataTypes = ObsaDex.SelnozoStudio.EditorDataTypes;
using EditorInterfaces = ObsaDex.SelnozoStudio.EditorInterfaces;
using ObjectId = ObsaDex.SelnozoStudio.EditorDataTypes.ObjectId;

namespace EditorInterop
{
    /// <summary>
    /// The track's callbacks that carry native info blocks, turned into its events.
    /// </summary>
    public partial class TrackGate
    {
        /// <summary>
        /// All four fields come from the one TrackInfo block. TrackName is converted from the
        /// block's embedded wide string by address, so the block must stay valid until that
        /// conversion returns.
        /// </summary>
        private unsafe void TrackChangedHandler(TrackInfo* trackInfo)
        {
            var eventArgs = new EditorInterfaces.TrackChangedEventArgs();
            eventArgs.TrackId = (ObjectId)trackInfo->TrackId;
            eventArgs.TrackIndex = trackInfo->TrackIndex;
            eventArgs.TrackName = Module1.WideStringToManaged(&trackInfo->TrackName);
            eventArgs.TrackHeight = trackInfo->TrackHeight;
            this.raise_TrackChanged(this, eventArgs);
        }

        /// <summary>
        /// The media and track ids arrive as separate arguments rather than from the info block.
        /// Every other field comes from MediaInfo, including the ids of the neighbouring media on
        /// the left and right.
        /// </summary>
        private unsafe void MediaElementAddedHandler(int mediaId, int trackId, MediaInfo* info, boost.sharedPtrReporter_t* newReporter)
        {
            var eventArgs = new EditorInterfaces.MediaAddedToTrackEventArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            eventArgs.TrackId = (ObjectId)trackId;
            eventArgs.DisplayName = Module1.WideStringToManaged(&info->DisplayName);
            eventArgs.Duration = info->Duration;
            eventArgs.StartTime = info->StartTime;
            eventArgs.AudioMediaStartTime = info->AudioMediaStartTime;
            // The cast maps by numeric value, so the native media type and
            // EditorInterfaces.MediaTypes must number their members alike. A native value with no
            // matching member still passes through as an unnamed enum value.
            eventArgs.MediaType = (EditorInterfaces.MediaTypes)info->MediaType;
            eventArgs.FadeInTime = info->FadeInTime;
            eventArgs.FadeOutTime = info->FadeOutTime;
            eventArgs.Stretch = info->Stretch;
            eventArgs.TransitionStartAdjust = info->TransitionStartAdjust;
            eventArgs.TransitionDurationAdjust = info->TransitionDurationAdjust;
            eventArgs.LeftMediaId = (ObjectId)info->LeftMediaId;
            eventArgs.RightMediaId = (ObjectId)info->RightMediaId;
            eventArgs.IsOnline = info->IsOnline;
            this.raise_MediaAddedToTrack(this, eventArgs);
        }

        /// <summary>
        /// Only the ids, the transition adjustments and the neighbour ids are read from MediaInfo
        /// here. Name, timing and fade fields stay at their defaults on the removal event.
        /// </summary>
        private unsafe void MediaElementRemovedHandler(int mediaId, int trackId, MediaInfo* info)
        {
            var eventArgs = new EditorInterfaces.MediaRemovedFromTrackEventArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            eventArgs.TrackId = (ObjectId)trackId;
            eventArgs.TransitionStartAdjust = info->TransitionStartAdjust;
            eventArgs.TransitionDurationAdjust = info->TransitionDurationAdjust;
            eventArgs.LeftMediaId = (ObjectId)info->LeftMediaId;
            eventArgs.RightMediaId = (ObjectId)info->RightMediaId;
            this.raise_MediaRemovedFromTrack(this, eventArgs);
        }

        /// <summary>
        /// Carries the same fields as the added event except the media type and the left and right
        /// neighbour ids, which are not read here.
        /// </summary>
        private unsafe void MediaElementChangedHandler(int mediaId, int trackId, MediaInfo* info)
        {
            var eventArgs = new EditorInterfaces.MediaChangedOnTrackEventArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            eventArgs.TrackId = (ObjectId)trackId;
            eventArgs.DisplayName = Module1.WideStringToManaged(&info->DisplayName);
            eventArgs.StartTime = info->StartTime;
            eventArgs.AudioMediaStartTime = info->AudioMediaStartTime;
            eventArgs.Duration = info->Duration;
            eventArgs.FadeInTime = info->FadeInTime;
            eventArgs.FadeOutTime = info->FadeOutTime;
            eventArgs.Stretch = info->Stretch;
            eventArgs.TransitionStartAdjust = info->TransitionStartAdjust;
            eventArgs.TransitionDurationAdjust = info->TransitionDurationAdjust;
            eventArgs.IsOnline = info->IsOnline;
            this.raise_MediaChangedOnTrack(this, eventArgs);
        }

        private unsafe void MediaElementVisualEffectsChangedHandler(VisualEffectsInfo* visualEffectsInfo)
        {
            var eventArgs = new EditorInterfaces.MediaVisualEffectsChangedEventArgs();
            eventArgs.MediaId = (ObjectId)visualEffectsInfo->MediaId;
            eventArgs.IsHotspot = visualEffectsInfo->IsHotspot;
            eventArgs.EffectNames = new List<string>();
            this.raise_MediaVisualEffectsChanged(this, eventArgs);
        }

        /// <summary>
        /// Both arrays are sized by ClickCount and filled in one loop at the same index, so entry i
        /// of ClickTypes belongs to entry i of ClickTimes. Each native array must therefore hold at
        /// least ClickCount items. With a count of 3, three time/type pairs are copied; with 0, the
        /// event is raised with two empty arrays.
        /// </summary>
        private unsafe void CursorClickTimesLoadedHandler(CursorClickTimesInfo* info)
        {
            var eventArgs = new EditorInterfaces.CursorClicksLoadedArgs();
            eventArgs.MediaId = (ObjectId)info->MediaId;
            eventArgs.ClickTimes = new double[info->ClickCount];
            eventArgs.ClickTypes = new int[info->ClickCount];
            for (int i = 0; i < info->ClickCount; i++)
            {
                eventArgs.ClickTimes[i] = info->ClickTimes[i];
                eventArgs.ClickTypes[i] = info->ClickTypes[i];
            }
            this.raise_CursorClicksLoaded(this, eventArgs);
        }

        /// <summary>
        /// The info block arrives by value and the range by pointer. Only the range's Start is
        /// read, as the keyframe time, and the zoom-pan id is exposed under the generic name
        /// KeyframeId.
        /// </summary>
        private unsafe void ZoomPanAddedHandler(ZoomPanInfo info, TimeRange* range)
        {
            var eventArgs = new EditorInterfaces.ZoomPanAddedEventArgs();
            eventArgs.MediaId = (ObjectId)info.MediaId;
            eventArgs.KeyframeId = (ObjectId)info.ZoomPanId;
            eventArgs.Time = range->Start;
            eventArgs.LeadInLength = info.LeadInLength;
            this.raise_ZoomPanAdded(this, eventArgs);
        }

        /// <summary>
        /// Zoom-pan removal has no event of its own. It goes through KeyframeRemovedHandler with
        /// the Zoom keyframe type, converted from the EditorDataTypes enum to the EditorMediaLib
        /// enum by numeric value, so both enums must agree on that value.
        /// </summary>
        private unsafe void ZoomPanRemovedHandler(ZoomPanInfo info)
        {
            KeyframeRemovedHandler(info.MediaId, info.ZoomPanId, (EditorMediaLib.KeyframeType)EditorDataTypes.KeyframeType.Zoom);
        }

        /// <summary>
        /// valueChanged comes as a separate argument and is copied onto the event as it is. Unlike
        /// the added event, the id is exposed here as ZoomPanId rather than KeyframeId.
        /// </summary>
        private unsafe void ZoomPanChangedHandler(ZoomPanInfo info, TimeRange* range, bool valueChanged)
        {
            var eventArgs = new EditorInterfaces.ZoomPanChangedEventArgs();
            eventArgs.MediaId = (ObjectId)info.MediaId;
            eventArgs.ZoomPanId = (ObjectId)info.ZoomPanId;
            eventArgs.Time = range->Start;
            eventArgs.LeadInLength = info.LeadInLength;
            eventArgs.ValueChanged = valueChanged;
            this.raise_ZoomPanChanged(this, eventArgs);
        }

        private unsafe void ZoomPanInterpolaterChangedHandler(ZoomPanInfo info, TimeRange* range)
        {
            var eventArgs = new EditorInterfaces.ZoomPanInterpolaterChangedEventArgs();
            eventArgs.MediaId = (ObjectId)info.MediaId;
            eventArgs.ZoomPanId = (ObjectId)info.ZoomPanId;
            eventArgs.Time = range->Start;
            eventArgs.LeadInLength = info.LeadInLength;
            this.raise_ZoomPanInterpolaterChanged(this, eventArgs);
        }

        /// <summary>
        /// Has the same shape as the zoom-pan added handler, with the cursor effect id exposed as
        /// KeyframeId and only the range's Start used as the time.
        /// </summary>
        private unsafe void CursorEffectAddedHandler(CursorEffectInfo info, TimeRange* range)
        {
            var eventArgs = new EditorInterfaces.CursorEffectAddedEventArgs();
            eventArgs.MediaId = (ObjectId)info.MediaId;
            eventArgs.KeyframeId = (ObjectId)info.CursorEffectId;
            eventArgs.Time = range->Start;
            eventArgs.LeadInLength = info.LeadInLength;
            this.raise_CursorEffectAdded(this, eventArgs);
        }

        private unsafe void CursorEffectRemovedHandler(CursorEffectInfo info)
        {
            // Like zoom-pan removal, this goes through KeyframeRemovedHandler, here with the
            // CursorEffect keyframe type cast across the two enums by value.
            KeyframeRemovedHandler(info.MediaId, info.CursorEffectId, (EditorMediaLib.KeyframeType)EditorDataTypes.KeyframeType.CursorEffect);
        }

        private unsafe void CursorEffectChangedHandler(CursorEffectInfo info, TimeRange* range, bool valueChanged)
        {
            var eventArgs = new EditorInterfaces.CursorEffectChangedEventArgs();
            eventArgs.MediaId = (ObjectId)info.MediaId;
            eventArgs.CursorEffectId = (ObjectId)info.CursorEffectId;
            eventArgs.Time = range->Start;
            eventArgs.LeadInLength = info.LeadInLength;
            eventArgs.ValueChanged = valueChanged;
            this.raise_CursorEffectChanged(this, eventArgs);
        }

        private unsafe void CalloutChangedHandler(int mediaId, CalloutInfo* info)
        {
            var eventArgs = new EditorInterfaces.CalloutChangedArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            eventArgs.DrawTime = info->DrawTime;
            eventArgs.FriendlyName = Module1.WideStringToManaged(&info->FriendlyName);
            // Type is cast by numeric value, so the native callout type and
            // EditorInterfaces.CalloutType must share their numbering.
            eventArgs.Type = (EditorInterfaces.CalloutType)info->Type;
            eventArgs.IsHotspot = info->IsHotspot;
            this.raise_CalloutChanged(this, eventArgs);
        }

        private unsafe void TransitionChangedHandler(int mediaId, TransitionInfo* info)
        {
            var eventArgs = new EditorInterfaces.TransitionChangedArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            // Style is cast by numeric value as well, so the native and managed transition styles
            // must keep the same numbering.
            eventArgs.Style = (EditorInterfaces.TransitionStyle)info->Style;
            this.raise_TransitionChanged(this, eventArgs);
        }

        /// <summary>
        /// An added group is reported through GroupChangedHandler. Subscribers therefore get a
        /// GroupChanged event for both adding and changing, and the arguments carry nothing to tell
        /// the two apart.
        /// </summary>
        private unsafe void GroupAddedHandler(GroupInfo* p0)
        {
            GroupChangedHandler(p0);
        }

        private unsafe void GroupChangedHandler(GroupInfo* p0)
        {
            var eventArgs = new EditorInterfaces.GroupChangedArgs();
            eventArgs.MediaId = (ObjectId)p0->MediaId;
            eventArgs.TrackId = (ObjectId)p0->TrackId;
            this.raise_GroupChanged(this, eventArgs);
        }

        /// <summary>
        /// Shared by the single and the batch caption handlers, so a caption added alone and one
        /// added in a batch produce identical event args.
        /// </summary>
        private unsafe EditorInterfaces.CaptionAddedEventArgs ToCaptionAdded(CaptionInfo* info)
        {
            var eventArgs = new EditorInterfaces.CaptionAddedEventArgs();
            eventArgs.MediaId = (ObjectId)info->MediaId;
            eventArgs.KeyframeId = (ObjectId)info->KeyframeId;
            eventArgs.Text = Module1.WideStringToManaged(&info->Text);
            eventArgs.Time = info->Time;
            eventArgs.Justification = info->Justification;
            return eventArgs;
        }

        private unsafe void CaptionAddedHandler(CaptionInfo* info)
        {
            this.raise_CaptionAdded(this, ToCaptionAdded(info));
        }

        private unsafe void CaptionsAddedMediaHandler(std.mediaInfoPtr_t* info)
        {
            var eventArgs = new EditorInterfaces.CaptionsAddedEventArgs();
            eventArgs.Data = new List<EditorInterfaces.CaptionAddedEventArgs>();
            // Walks the native vector from _First up to, but not including, _Mylast, one
            // CaptionInfo pointer per step. When the two are equal the list stays empty and the
            // event is still raised.
            for (CaptionInfo** caption = info->_First; caption < info->_Mylast; caption++)
                eventArgs.Data.Add(ToCaptionAdded(*caption));
            this.raise_CaptionsAdded(this, eventArgs);
        }

        private unsafe void CaptionsRemovedMediaHandler(std.mediaInfoPtr_t* info)
        {
            var eventArgs = new EditorInterfaces.CaptionsRemovedEventArgs();
            eventArgs.Data = new List<EditorInterfaces.CaptionRemovedEventArgs>();
            for (CaptionInfo** caption = info->_First; caption < info->_Mylast; caption++)
            {
                var removed = new EditorInterfaces.CaptionRemovedEventArgs();
                // Only the two ids are kept for each removed caption; its text, time and
                // justification are not read.
                removed.MediaId = (ObjectId)(*caption)->MediaId;
                removed.KeyframeId = (ObjectId)(*caption)->KeyframeId;
                eventArgs.Data.Add(removed);
            }
            this.raise_CaptionsRemoved(this, eventArgs);
        }

        private unsafe void CaptionKeyframeChangedHandler(int mediaId, int captionKeyframeId, std.vectorChar_t* text)
        {
            var eventArgs = new EditorInterfaces.CaptionKeyframeChangedEventArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            eventArgs.KeyframeId = (ObjectId)captionKeyframeId;
            // The length is the pointer difference counted in chars, so the text needs no
            // terminator. A vector whose _Mylast is five chars past _First gives a five-char
            // string, and a null char inside that range becomes part of the text.
            eventArgs.Text = new string(text->_First, 0, (int)(text->_Mylast - text->_First));
            this.raise_CaptionKeyframeChanged(this, eventArgs);
        }

        public override unsafe void SetReporter(void* reporter)
        {
            // Overrides the base SetReporter by passing the reporter pointer, the name
            // TrackReporter and the stored delegates, in this order, to HandCallbacks. Besides the
            // handlers above, the list includes delegates for hidden, locked, moved, audio-effect,
            // waveform, smart-focus, keyframe and stitched-media callbacks.
            HandCallbacks(reporter, "TrackReporter",
                _trackChangedDelegate, _trackHiddenChangedDelegate, _trackLockedChangedDelegate,
                _mediaElementAddedDelegate, _mediaElementRemovedDelegate,
                _mediaElementMovedDelegate, _mediaElementAudioEffectsChangedDelegate,
                _mediaWaveFormIdChangedDelegate, _mediaElementVisualEffectsChangedDelegate,
                _mediaElementChangedDelegate, _cursorClickTimesLoadedDelegate,
                _appliedSmartFocusDelegate, _zoomPanAddedDelegate, _zoomPanRemovedDelegate,
                _zoomPanChangedDelegate, _zoomPanInterpolaterChangedDelegate,
                _cursorEffectAddedDelegate, _cursorEffectRemovedDelegate,
                _cursorEffectChangedDelegate, _calloutChangedDelegate, _transitionChangedDelegate,
                _groupChangedDelegate, _groupAddedDelegate, _keyframeRemovedDelegate,
                _doubleKeyframeAddedDelegate, _doubleKeyframeChangedDelegate,
                _captionAddedDelegate, _captionsAddedMediaDelegate, _captionsRemovedMediaDelegate,
                _captionKeyframeChangedDelegate, _captionKeyframeMovedDelegate,
                _stitchedMediaAddedDelegate, _stitchInfoChangedDelegate);
        }
    }
}
