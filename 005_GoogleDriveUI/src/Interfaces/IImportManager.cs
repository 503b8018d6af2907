/*
 * Supplies the complete Drive hierarchy as a list of root folder nodes.
 */
using System.Collections.Generic;
using GoogleDriveUI.ViewModels;

namespace GoogleDriveUI.Interfaces
{
    public interface IImportManager
    {
        List<DriveFolderViewModel> GetFullDriveHierarchy();
    }
}
