using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
	/// <summary>
	/// Container for values related to the Nuevo Stream Profile
	/// </summary>
	public class NuevoValueBundle
	{
		/// <summary>
		/// Gets or sets a value indicating whether [combine stream with controller].
		/// </summary>
		public bool ProduceWithController { get; set; }

		/// <summary>
		/// Gets or sets the nuevo theme.
		/// </summary>
		public NuevoOutputTheme NuevoTheme { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [autohide controls].
		/// </summary>
		public bool AutoHideControls { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [pause at start].
		/// </summary>
		public bool PauseAtStart { get; set; }

		/// <summary>
		/// Gets or sets the type of the start screen thumbnail.
		/// </summary>
		public ThumbnailType StartScreenThumbnailType { get; set; }

		/// <summary>
		/// Gets or sets the embedded start screen thumbnail file location.
		/// </summary>
		public string StartScreenThumbnailFileLocation { get; set; }
		
		/// <summary>
		/// Gets or sets the action when playback is complete.
		/// </summary>
		public EndActionType EndAction { get; set; }

		/// <summary>
		/// Gets or sets the go to Url.
		/// </summary>
		public string EndActionGoToUrlLocation { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [maintain embed aspect ratio].
		/// </summary>
		public bool MaintainEmbedAspectRatio { get; set; }

		/// <summary>
		/// Gets or sets the width of the embed.
		/// </summary>
		public int EmbedWidth { get; set; }

		/// <summary>
		/// Gets or sets the height of the embed.
		/// </summary>
		public int EmbedHeight { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [maintains aspect ratio].
		/// </summary>
		public bool MaintainAspectRatio { get; set; }

		/// <summary>
		/// Gets or sets the width of the video.
		/// </summary>
		public int VideoWidth { get; set; }

		/// <summary>
		/// Gets or sets the height of the video.
		/// </summary>
		public int VideoHeight { get; set; }

		/// <summary>
		/// A plain flag. The class never recomputes EmbedWidth or EmbedHeight from VideoWidth and
		/// VideoHeight, whatever MaintainAspectRatio, MaintainEmbedAspectRatio or
		/// IsAutoCalculateEmbedDimensions hold, so callers must keep these dimensions consistent
		/// themselves. VideoBitrate and VideoQuality are both stored whatever EncodeMode is, and
		/// the reader decides which one applies.
		/// </summary>
		public bool IsEditingDimension { get; set; }

		/// <summary>
		/// Gets or sets whether the embed width and height are being auto-calculated
		/// </summary>
		public bool IsAutoCalculateEmbedDimensions { get; set; }

		/// <summary>
		/// Gets or sets the frame rate.
		/// </summary>
		public int FrameRate { get; set; }

		/// <summary>
		/// Gets or sets the key frame rate.
		/// </summary>
		public int KeyframeRate { get; set; }

		/// <summary>
		/// Gets or sets the encoding mode.
		/// </summary>
		/// <value>The mode.</value>
		public EncodingMode EncodeMode { get; set; }

		/// <summary>
		/// Gets or sets the video bitrate value if encode mode is set to Bitrate.
		/// </summary>
		public int VideoBitrate { get; set; }

		/// <summary>
		/// Gets or sets the video quality value if encode mode is set to Quality.
		/// </summary>
		public double VideoQuality { get; set; }

		/// <summary>
		/// Gets or sets whether to render multiple files or a single new video.
		/// </summary>
		public bool MultipleFilesBasedOnMarkers { get; set; }

		/// <summary>
		/// Gets or sets the type of H264 profile to use when rendering.
		/// </summary>
		public H264Profile EncodingProfile { get; set; }

		/// <summary>
		/// Gets or sets the type of H264 level to use when rendering
		/// </summary>
		public H264Level EncodingLevel { get; set; }

		#region Bitrates/Accoustic
		/// <summary>
		/// Gets or sets the Encode audio flag.
		/// </summary>
		public bool EncodeAudio { get; set; }

		/// <summary>
		/// Gets or sets the audio bitrate value.
		/// </summary>
		public AudioOutputBitrate AudioBitrate { get; set; }
		#endregion

		/// <summary>
		/// Gets or sets whether to include a table of contents in the production.
		/// </summary>
		public bool TableOfContents { get; set; }

		/// <summary>
		/// Gets or sets whether to make the production searchable
		/// </summary>
		public bool Searchable { get; set; }

		/// <summary>
		/// Gets or sets whether to include captions in the production.
		/// </summary>
		public bool Captions { get; set; }

		/// <summary>
		/// Gets or sets whether closed captioning should utilize match source or best effort.
		/// </summary>
		public ClosedCaptionType ClosedCaptioning { get; set; }
				
		/// <summary>
		/// Independent of Captions: setting this true does not turn captions on, and it keeps its
		/// value while Captions is false.
		/// </summary>
		public bool CaptionsInitiallyVisible { get; set; }

		/// <summary>
		/// Gets or sets whether to include timeline quizzing in the production.
		/// </summary>
		public bool Quizzing { get; set; }

		/// <summary>
		/// Gets or sets whether or not marker entries are numbered
		/// </summary>
		public bool NumberMarkerEntries { get; set; }

		/// <summary>
		/// Gets or sets whether or not TOC initially shows Pane
		/// </summary>
		public bool TOCInitiallyVisible { get; set; }

		/// <summary>
		/// Gets or sets the position of the table of contents.
		/// </summary>
		public TOCPosition TOCPosition { get; set; }

		/// <summary>
		/// Gets or sets how markers are displayed.
		/// </summary>
		public MarkerDisplay MarkerDisplay { get; set; }

		/// <summary>
		/// All properties start at their type defaults: false, 0, null strings and each enum's zero
		/// value. A new bundle therefore carries no profile settings until the caller fills it.
		/// </summary>
		public bool AllowCommentsForScreencast { get; set; }

		#region Library Properties
		/// <summary>
		/// Gets or sets the type of the library's thumbnail.
		/// </summary>
		public ThumbnailType LibraryThumbnailType { get; set; }

		/// <summary>
		/// Gets or sets the library's embedded thumbnail file location.
		/// </summary>
		public string LibraryThumbnailFileLocation { get; set; }
		#endregion
	}
}
