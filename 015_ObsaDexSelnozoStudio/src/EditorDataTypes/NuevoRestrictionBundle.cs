/*
 * Groups size limits, frame, keyframe and bitrate ranges, a video quality range, and switches for
 * hotspots, multiple files, audio, table of contents, captions, quizzing and screen text. It has
 * only auto-properties with no checks, so nothing here keeps a minimum at or below its maximum.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
	public class NuevoRestrictionBundle
	{
		public int MinimumWidth { get; set; }

		public int MinimumHeight { get; set; }

		public int MaximumWidth { get; set; }

		public int MaximumHeight { get; set; }

		public int MinimumQuizOrTOCWidth { get; set; }

		public int MinimumQuizOrTOCHeight { get; set; }

		public bool HasHotspots { get; set; }

		public int HotspotFrameRateMin { get; set; }

		public int FrameRateMin { get; set; }

		public int FrameRateMax { get; set; }

		public int KeyframeRateMin { get; set; }

		public int KeyframeRateMax { get; set; }
		
		public int VideoBitrateMin { get; set; }

		public int VideoBitrateMax { get; set; }

		public double VideoQualityMin { get; set; }

		public double VideoQualityMax { get; set; }

		public bool CanHaveMultiFiles { get; set; }

		public bool HasAudio { get; set; }

		public bool CanHaveTableOfContents { get; set; }

		public bool CanHaveCaptions { get; set; }

		public bool CanHaveQuizzing { get; set; }

		public bool HasScreenText { get; set; }
	}
}
