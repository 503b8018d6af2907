/*
 * Event payloads for timeline clips, keyframes, parameters, captions, callouts, waveforms, hotkeys
 * and settings. Most clip-related classes derive from TimelineMediaEventArgs and add only the
 * members for one kind of change. Several classes share a base, so a handler written for the base
 * also receives the more specific kind; examples are the keyframe-added family and the parameter
 * classes whose media variants add a MediaId. The classes hold data only: they run no code, check
 * no values, and leave lists and arrays null unless the raiser sets them.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media.Imaging;
    
    using ObsaDex.SelnozoStudio.EditorDataTypes;

    /// <summary>
    /// Full starting state of a clip placed on a track. MediaChangedOnTrackEventArgs repeats most
    /// of these members but not the media type, the transition type and style, or the left and
    /// right ids, so a receiver must keep those from this event.
    /// </summary>
    public class MediaAddedToTrackEventArgs : TimelineMediaEventArgs
    {
        public string DisplayName { get; set; }
        public long Duration { get; set; }
        public long StartTime { get; set; }
        public long AudioMediaStartTime { get; set; }
        public MediaTypes MediaType { get; set; }
        public long FadeInTime { get; set; }
        public long FadeOutTime { get; set; }
        public double Stretch { get; set; }

        /// <summary>
        /// TransitionType and TransitionStyleType are public fields, not properties, so tools that
        /// read only properties, such as WPF data binding, will not see them; TransitionStyleType
        /// holds a TransitionStyle value.
        /// </summary>
        public TransitionType TransitionType;
        public TransitionStyle TransitionStyleType;
		public long TransitionStartAdjust { get; set; }
		public long TransitionDurationAdjust { get; set; }
		public ObjectId LeftMediaId { get; set; }
		public ObjectId RightMediaId { get; set; }
		public bool IsOnline { get; set; }
        /// <summary>
        /// StitchTimes holds doubles while the clip times here are long; turning a double into a
        /// long needs an explicit cast, which truncates toward zero (12.9 becomes 12).
        /// </summary>
        public List<double> StitchTimes { get; set; }
    }

    /// <summary>
    /// On top of the base, this adds only the transition adjustments and the left and right ids;
    /// the same four members also appear on MediaAddedToTrackEventArgs.
    /// </summary>
    public class MediaRemovedFromTrackEventArgs : TimelineMediaEventArgs
    {
		public long TransitionStartAdjust { get; set; }
		public long TransitionDurationAdjust { get; set; }
		public ObjectId LeftMediaId { get; set; }
		public ObjectId RightMediaId { get; set; }
    }
    
    public class MediaMovedToTrackEventArgs : TimelineMediaEventArgs
    {
        public ObjectId ToTrackId { get; set; }
    }

    /// <summary>
    /// Carries the changeable subset of a clip's state, so a handler should overwrite only these
    /// members and keep the media type and transition data it stored when the clip was added.
    /// </summary>
    public class MediaChangedOnTrackEventArgs : TimelineMediaEventArgs
    {
        public long StartTime { get; set; }
        public long AudioMediaStartTime { get; set; }
        public long Duration { get; set; }
        public long FadeInTime { get; set; }
        public long FadeOutTime { get; set; }
        public double Stretch { get; set; }
		public long TransitionStartAdjust { get; set; }
		public long TransitionDurationAdjust { get; set; }
        public string DisplayName { get; set; }
		public bool IsOnline { get; set; }
        public List<double> StitchTimes { get; set; }
    }

    public class MediaAudioEffectsChangedEventArgs : TimelineMediaEventArgs
    {
        public bool MediaHasAudioEffects { get; set; }
    }

    /// <summary>
    /// Base for the keyframe-added payloads, with Time and ParameterTime as doubles, unlike the
    /// long times on clips. DoubleKeyframeAddedEventArgs adds a type and a value; the zoom-pan and
    /// cursor-effect classes add a lead-in length.
    /// </summary>
    public class KeyframeAddedEventArgs : TimelineMediaEventArgs
    {
        public ObjectId KeyframeId { get; set; }
        public double Time { get; set; }
        public double ParameterTime { get; set; }
    }

    public class DoubleKeyframeAddedEventArgs : KeyframeAddedEventArgs
    {
		public KeyframeType KeyframeType { get; set; }
        public double Value { get; set; }
    }

    /// <summary>
    /// ZoomPanAddedEventArgs and CursorEffectAddedEventArgs have identical members, so a handler
    /// that receives a KeyframeAddedEventArgs can tell them apart only by runtime type.
    /// </summary>
    public class ZoomPanAddedEventArgs : KeyframeAddedEventArgs
    {
        public double LeadInLength { get; set; }
    }

    public class CursorEffectAddedEventArgs : KeyframeAddedEventArgs
    {
        public double LeadInLength { get; set; }
    }

    /// <summary>
    /// Each OnMedia parameter class below, and MediaParameterSelectionChangedEventArgs, derives
    /// from its timeline counterpart and adds MediaId. Because of this, an is or as check for the
    /// timeline type also matches the media variant, so test the media type first when the two need
    /// different handling.
    /// </summary>
    public class ParameterAddedToTimelineEventArgs : EventArgs
    {
        public ObjectId ParamId { get; set; }
        public long ParamTime { get; set; }
        public string ParamText { get; set; }
    }

    public class ParameterRemovedFromTimelineEventArgs : EventArgs
    {
        public ObjectId ParamId { get; set; }
    }

    public class ParameterChangedOnTimelineEventArgs : EventArgs
    {
        public ObjectId ParamId { get; set; }
        public long ParamTime { get; set; }
        public string ParamText { get; set; }
    }

    public class ParameterMovedEventArgs : EventArgs
    {
        public ObjectId ParamId { get; set; }
        public long ParamTime { get; set; }
    }
    
    public class ParameterAddedToMediaEventArgs : ParameterAddedToTimelineEventArgs
    {
        public ObjectId MediaId { get; set; }
    }
    
    public class ParameterRemovedFromMediaEventArgs : ParameterRemovedFromTimelineEventArgs
    {
        public ObjectId MediaId { get; set; }
    }
    
    public class ParameterChangedOnMediaEventArgs : ParameterChangedOnTimelineEventArgs
    {
        public ObjectId MediaId { get; set; }
    }

    public class ParameterMovedOnMediaEventArgs : ParameterMovedEventArgs
    {
        public ObjectId MediaId { get; set; }
    }

    public class ParameterSelectionChangedEventArgs : EventArgs
    {
        public ObjectId ParamId { get; set; }
        public bool IsSelected { get; set; }
    }
    
    public class MediaParameterSelectionChangedEventArgs : ParameterSelectionChangedEventArgs
    {
        public ObjectId MediaId { get; set; }
    }

    /// <summary>
    /// Removed, moved, selection and double-value keyframe payloads identify a keyframe by
    /// KeyframeId together with KeyframeType, while the zoom-pan and cursor-effect changes use
    /// their own ids without a type.
    /// </summary>
    public class KeyframeRemovedEventArgs : TimelineMediaEventArgs
    {
        public ObjectId KeyframeId { get; set; }
		public KeyframeType KeyframeType { get; set; }
    }

    public class ZoomPanChangedEventArgs : TimelineMediaEventArgs
    {
        public ObjectId ZoomPanId { get; set; }
        public double Time { get; set; }
        public double LeadInLength { get; set; }
    	public bool ValueChanged { get; set; }
    }

    /// <summary>
    /// Has the same members as ZoomPanChangedEventArgs minus ValueChanged, so only the runtime type
    /// distinguishes an interpolater change from a zoom-pan change.
    /// </summary>
    public class ZoomPanInterpolaterChangedEventArgs : TimelineMediaEventArgs
    {
        public ObjectId ZoomPanId { get; set; }
        public double Time { get; set; }
        public double LeadInLength { get; set; }
    }

    public class CursorEffectChangedEventArgs : TimelineMediaEventArgs
    {
        public ObjectId CursorEffectId { get; set; }
        public double Time { get; set; }
        public double LeadInLength { get; set; }
		public bool ValueChanged { get; set; }
    }

    public class KeyframeMovedEventArgs : TimelineMediaEventArgs
    {
        public ObjectId KeyframeId { get; set; }
		public KeyframeType KeyframeType { get; set; }
        public double Time { get; set; }
    }

    public class KeyframeSelectionChangedEventArgs : TimelineMediaEventArgs
    {
        public ObjectId KeyframeId { get; set; }
        public KeyframeType KeyframeType { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// Does not derive from KeyframeAddedEventArgs and has no Time member; instead it carries
    /// ParameterTime and ParametricTime as two separate doubles, plus an IsTrimming flag.
    /// </summary>
    public class DoubleKeyframeChangedEventArgs : TimelineMediaEventArgs
    {
        public ObjectId KeyframeId { get; set; }
        public KeyframeType KeyframeType { get; set; }
        public double Value { get; set; }
        public double ParameterTime { get; set; }
        public double ParametricTime { get; set; }
		public bool IsTrimming { get; set; }
    }

    /// <summary>
    /// AffectedKeyframes is an IEnumerable, so a lazily built sequence is evaluated again on each
    /// enumeration; it is null if the raiser does not set it.
    /// </summary>
    public class KeyframeCollectionChangedEventArgs : EventArgs
    {
        public ObjectId MediaId { get; set; }
        public IEnumerable<ObjectId> AffectedKeyframes { get; set; }
    }

    /// <summary>
    /// Caption times are long, unlike the double times on the other keyframe payloads, and
    /// Justification is a raw int with no range check here.
    /// </summary>
    public class CaptionAddedEventArgs : TimelineMediaEventArgs
    {
        public ObjectId KeyframeId { get; set; }
        public string Text { get; set; }
        public long Time { get; set; }
        public int Justification { get; set; }
    }

    public class CaptionRemovedEventArgs : TimelineMediaEventArgs
    {
        public ObjectId KeyframeId { get; set; }
    }

    /// <summary>
    /// Batches several CaptionAddedEventArgs into one event; the list is null unless set, and
    /// nothing stops it from being empty.
    /// </summary>
    public class CaptionsAddedEventArgs : EventArgs 
    {
        public List<CaptionAddedEventArgs> Data { get; set; }
    }

    public class CaptionsRemovedEventArgs : EventArgs
    {
        public List<CaptionRemovedEventArgs> Data { get; set; }
    }

    /// <summary>
    /// Caption edits and moves derive directly from EventArgs and carry their own MediaId instead
    /// of using TimelineMediaEventArgs.
    /// </summary>
    public class CaptionKeyframeChangedEventArgs : EventArgs
    {
        public ObjectId MediaId { get; set; }
        public ObjectId KeyframeId { get; set; }
        public string Text { get; set; }
    }

    public class CaptionKeyframeMovedEventArgs : EventArgs
    {
        public ObjectId MediaId { get; set; }
        public ObjectId KeyframeId { get; set; }
        public long Time { get; set; }
    }

    public class CalloutChangedArgs : TimelineMediaEventArgs
    {
        public long DrawTime { get; set; }
        public string FileName { get; set; }
        public string FriendlyName { get; set; }
        public CalloutType Type { get; set; }
        public bool IsHotspot { get; set; }
    }

    public class MediaVisualEffectsChangedEventArgs : TimelineMediaEventArgs
    {
        public bool IsHotspot { get; set; }
        public List<string> EffectNames { get; set; }
    }

	public class TransitionChangedArgs : TimelineMediaEventArgs
    {
        public string FileName { get; set; }
        public TransitionStyle Style { get; set; }
    }

	/// <summary>
	/// GroupChangedArgs uses public fields for all three members, and StitchInfoChangedEventArgs
	/// mixes properties with a TrimOffset field; code that reflects only over properties or binds
	/// to them misses those fields.
	/// </summary>
	public class GroupChangedArgs : TimelineMediaEventArgs
	{
        public ObjectId MixerId;
        public long TrimOffset;
        public bool IsExpanded;
    }

    public class StitchInfoChangedEventArgs : EventArgs
    {
		public ObjectId MediaId { get; set; }
        public ObjectId MixerId { get; set; }
        public long TrimOffset;
	}

	/// <summary>
	/// Peaks arrives with a StartTime and an EndTime, but nothing here ties the array length to
	/// that span; WaveformId is a field while the others are properties.
	/// </summary>
	public class WaveFormLoadEventArgs : EventArgs
	{
		public ObjectId WaveformId;
		public long StartTime { get; set; }
        public long EndTime { get; set; }
        public double[] Peaks { get; set; }
	}

    public class MediaWaveformIdEventArgs : EventArgs
    {
        public ObjectId MediaId;
        public ObjectId WaveformId;
    }

    /// <summary>
    /// ClickTimes and ClickTypes are separate arrays, and nothing here keeps their lengths equal,
    /// so a reader pairing them by index should check both lengths.
    /// </summary>
    public class CursorClicksLoadedArgs : TimelineMediaEventArgs
    {
        public double[] ClickTimes { get; set; }
        public int[] ClickTypes { get; set; }
    }

    public class ThumbnailLoadedEventArgs : TimelineMediaEventArgs
    {
        public BitmapSource Thumbnail { get; set; }
    }

    /// <summary>
    /// RequestType is a bare int with no range check; the handler decides what each value means.
    /// </summary>
    public class TimelineZoomRequestEventArgs : EventArgs
    {
        public int RequestType;
    }

    /// <summary>
    /// Has no members, so raising the event is the whole message.
    /// </summary>
    public class ClipSpeedRequestEventArgs : EventArgs
	{
	}

    /// <summary>
    /// MediaIds is null unless the raiser sets it, and it may hold duplicates since List does not
    /// prevent them.
    /// </summary>
    public class MediaDurationRequestEventArgs : EventArgs
    {
        public List<ObjectId> MediaIds { get; set; }
    }

    public class HotkeyEventArgs : EventArgs
    {
        public HotkeyType HotkeyType;
        public string HotkeyString;
    }

    /// <summary>
    /// Sends many hotkeys at once by reusing HotkeyEventArgs as list items, each with a type and a
    /// string held in public fields.
    /// </summary>
    public class HotkeyUpdateEventArgs : EventArgs
    {
        public List<HotkeyEventArgs> HotkeyInfo { get; set; }
    }

    /// <summary>
    /// Pairs a ConfigType id with its new bool value, both as lowercase public fields rather than
    /// properties.
    /// </summary>
    public class ConfigBoolUpdateEventArgs : EventArgs
    {
        public ConfigType id;
        public bool value;
    }

    public class SpeechToTextRequestEventArgs : EventArgs
    {
        public SpeechToTextOption Option { get; set; }
    }

    public class SmartFocusRequestEventArgs : EventArgs
    {
        public SmartFocusOption Option { get; set; }
    }

    public class DoubleClickOnMediaEventArgs : EventArgs
    {
        public ObjectId MediaId { get; set; }
    }

    public class MediaSelectionChangedEventArgs : TimelineMediaEventArgs
    {
        public bool IsSelected { get; set; }
    }
}
