/*
 * Drives the destination view models against a Cloud fixture seeded with destinations, a folder
 * and files, checking what the publish tree lists and what the export window offers.
 */
using System.Linq;
using SharedLibrary.Product.UI.ViewModels;
using Xunit;

namespace SharedLibrary.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void SelectingADestinationListsItsTreeAndExpandingAFolderListsWhatIsInIt()
        {
            using (var cloud = new Cloud())
            {
                // The strings after the name set this destination's capabilities.
                var destinationId = cloud.Server.Library.AddDestination(cloud.UserId, "Drive", "list", "stream");
                var folderId = cloud.Server.Library.AddFolder(destinationId, "Clips");
                cloud.Client.PutFileInDestination(cloud.Store("frames", "top.trec"), destinationId);
                cloud.Client.PutFileInDestination(cloud.Store("frames", "inner.trec"), destinationId, folderId);
                var destinationVm = new CloudDestinationVm(cloud.Client, cloud.Client.GetUserDestinations().Single(), null, null, true);

                // Selecting the destination builds its control and fills the tree with one root,
                // whose children are the folder and the top-level file.
                destinationVm.IsSelected = true;
                var control = (CloudDestinationControlVm)destinationVm.DestinationControlVm;
                var root = control.OpenPublishTreeItems.Single();
                var folder = root.Children.OfType<FolderPublishVm>().Single();
                // Expanding the folder lists its contents, and the file inside it sits at depth 2.
                folder.IsExpanded = true;
                // Running the selection command on the top-level file sets the export name to that
                // file's name and marks a file, not a folder, as selected.
                control.FilePublishTreeItemSelectedCommand.Execute(root.Children.OfType<FilePublishVm>().Single());

                Assert.Equal("inner.trec", ((FilePublishVm)folder.Children.Single()).FileName);
                Assert.Equal(2, folder.Children.Single().Depth);
                Assert.Equal("top.trec", destinationVm.ExportFileName);
                Assert.True(destinationVm.IsFileSelected);
                Assert.False(destinationVm.IsFolderSelected);
            }
        }

        [Fact]
        public void TheExportWindowOffersTheDestinationsThatTakePublishesUnderTheFilesName()
        {
            using (var cloud = new Cloud())
            {
                cloud.Server.Library.AddDestination(cloud.UserId, "Drive", "share", "list");
                cloud.Server.Library.AddDestination(cloud.UserId, "Tube", "publish");

                // Only the destination given publish is offered, and its export name is the source
                // file's name without its folder or extension.
                var destination = new ExportWindowVm(cloud.Client, null, "/videos/demo.mp4").Destinations.Single();

                Assert.Equal("Tube", destination.Destination.Name);
                Assert.Equal("demo", destination.ExportFileName);
            }
        }
    }
}
