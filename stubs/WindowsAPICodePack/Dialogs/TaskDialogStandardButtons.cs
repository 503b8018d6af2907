// Stand-in for Microsoft.WindowsAPICodePack's TaskDialogStandardButtons (the library is not served).
using System;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    [Flags]
    public enum TaskDialogStandardButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32
    }
}
