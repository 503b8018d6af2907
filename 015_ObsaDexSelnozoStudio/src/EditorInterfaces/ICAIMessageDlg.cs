/*
 * One-method callback contract for a dialog's get-help click.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public interface ICAIMessageDlg
    {
        void OnGetHelpClicked();
    }
}
