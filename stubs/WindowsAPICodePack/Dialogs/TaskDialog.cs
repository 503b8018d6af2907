// Stand-in for Microsoft.WindowsAPICodePack's TaskDialog (the library is not served): holds the
// dialog's texts and command links. It has no native task dialog, so IsPlatformSupported is false
// and callers take their own WPF fallback dialog.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public class TaskDialog
    {
        private TaskDialogResult _closeResult = TaskDialogResult.Cancel;

        public TaskDialog()
        {
            Controls = new Collection<TaskDialogCommandLink>();
        }

        public static bool IsPlatformSupported
        {
            get { return false; }
        }

        public string Caption { get; set; }

        public string Text { get; set; }

        public string InstructionText { get; set; }

        public bool Cancelable { get; set; }

        public bool HyperlinksEnabled { get; set; }

        public TaskDialogStandardButtons StandardButtons { get; set; }

        public IntPtr OwnerWindowHandle { get; set; }

        public Collection<TaskDialogCommandLink> Controls { get; private set; }

        public TaskDialogResult Show()
        {
            throw new PlatformNotSupportedException("No native task dialog here: check IsPlatformSupported first.");
        }

        public void Close(TaskDialogResult result)
        {
            _closeResult = result;
        }
    }
}
