// Stand-in for Microsoft.WindowsAPICodePack's TaskDialogCommandLink (the library is not served).
using System;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class TaskDialogCommandLink
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public string Instruction { get; set; }

        public bool Enabled { get; set; } = true;

        public event EventHandler Click;
    }
}
