/*
 * Output preset choices: audio bitrate, H.264 level, encoding mode, end-of-video action, caption
 * style and table-of-contents side.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    public enum AudioOutputBitrate
    {
        /// <summary>
        /// The values are ordinals from 0 to 27, not kbps: Audio6kbps is 0 and Audio1024kbps is 27.
        /// The list is in ascending order, so comparing two values also compares their bitrates.
        /// </summary>
        Audio6kbps,
        Audio7kbps,
        Audio8kbps,
        Audio10kbps,
        Audio12kbps,
        Audio14kbps,
        Audio16kbps,
        Audio20kbps,
        Audio24kbps,
        Audio28kbps,

        Audio32kbps,
        Audio40kbps,
        Audio48kbps,
        Audio56kbps,
        Audio64kbps,
        Audio80kbps,
        Audio96kbps,

        Audio112kbps,
        Audio128kbps,
        Audio160kbps,
        Audio192kbps,
        Audio224kbps,
        Audio256kbps,
        Audio320kbps,
        Audio384kbps,
        Audio448kbps,
        Audio512kbps,
        Audio1024kbps
    }

    public enum H264Level
    {
        /// <summary>
        /// LAuto is 0, and the levels follow in ascending order, from L1 at 1 to L51 at 16.
        /// </summary>
        LAuto,
        L1,
        L1b,
        L11,
        L12,
        L13,
        L2,
        L21,
        L22,
        L3,
        L31,
        L32,
        L4,
        L41,
        L42,
        L5,
        L51
    }

    public enum EncodingMode
    {
        /// <summary>
        /// Explicit values fix Quality at 0 and Bitrate at 1.
        /// </summary>
        Quality = 0,
        Bitrate = 1
    }

    public enum EndActionType
    {
        Stop,
        StopWithReplayButton,
        Loop,
        GoToUrl
    }

    public enum ClosedCaptionType
    {
        ClosedCaptions,
        BurnedIntoVideo,
        ClosedUnderVideo
    }

    public enum TOCPosition
    {
        Left,
        Right
    }
}
