/*
 * Media kinds as combinable flags, plus transition placement and style enums; Audio | Video is 3.
 */
using System;

namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    [Flags]
    public enum MediaTypes
    {
        None = 0,
        Audio = 1,
        Video = 2,
        Image = 4,
        TextBox = 8,
        Callout = 16,
        Group = 32,
        Transition = 64,
        Camrec = 128,
        CaptionObject = 256,
        StitchedObject = 512,
        Trec = 1024
    }

    public enum TransitionType
    {
        /// <summary>
        /// None is -1, so default(TransitionType) is Spanning, not None.
        /// </summary>
        None = -1,
        Spanning = 0,
        LeftEdge = 1,
        RightEdge = 2,
        Fake = 3
    }

    public enum TransitionStyle
    {
        FullOverlap = 0,
        HalfOverlap,
        StaticFrames
    }
}
