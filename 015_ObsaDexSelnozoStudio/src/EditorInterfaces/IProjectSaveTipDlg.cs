/*
 * Callbacks for the project-save tip: a hyperlink click, and the show-again choice as a bool.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public interface IProjectSaveTipDlg
    {
        void OnClickedProjectSaveTipHyperlink();
        void OnClickedProjectShowTipAgain(bool bShowAgain);
    }
}
