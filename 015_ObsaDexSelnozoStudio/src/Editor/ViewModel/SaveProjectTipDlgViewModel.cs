/*
 * Keeps the IProjectSaveTipDlg given to its constructor in a read-only field, and no other member
 * uses it.
 */
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class SaveProjectTipDlgViewModel : ViewModelBase
    {

        private readonly IProjectSaveTipDlg _saveProjectTip;

        public SaveProjectTipDlgViewModel( IProjectSaveTipDlg saveProjectTip )
        {
            _saveProjectTip = saveProjectTip;
        }
    }
}
