/*
 * Collection of LinkedTextBoxInfo items that adds no members of its own.
 */
using System.Windows;

namespace ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI.AttachedBehaviors
{
    internal class LinkedTextBoxInfoCollection : FreezableCollection<LinkedTextBoxInfo>
    {
    }
}
