using System.Windows.Controls;
using System.Windows.Input;

namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls
{
    public class ArrowKeySuppressingScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Not calling the base method stops arrow keys from scrolling; other keys handled by the
        /// base are dropped too.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // We do not want the ScrollViewer to default respond to the keydown
            // events for arrows - this code overrides the KeyDown event of ScrollViewer
            // and prevents it from propagating to ScrollViewer's KeyDown parent code
        }
    }
}
