/*
 * Combinable popup close triggers; OnClick | OnTimer is 5, and Default sets no bits.
 */
using System;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    [Flags]
    public enum PopupCloseType
    {
        Default = 0,
        OnClick = 1 << 0,
        OnHyperlinkClick = 1 << 1,
        OnTimer = 1 << 2,
        OnTargetFocusLost = 1 << 3
    }
}
