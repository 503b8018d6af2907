/*
 * Checks the static rules applied before an export: which file names are refused, how a
 * destination name gets the source's extension, and whether the temp folder can hold a file twice.
 */
using System.IO;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using SharedLibrary.Product.UI.Implementation;
using Xunit;

namespace SharedLibrary.Tests
{
    public class RuleTests
    {
        [Fact]
        public void FileNamesWithCharactersTheDestinationsRefuseAreIllegal()
        {
            // Null counts as illegal. A tilde is refused only as the first character, while '#'
            // and ':' are refused anywhere, and spaces and dots pass.
            Assert.True(FileNameChecker.IsFilenameIllegal(null));
            Assert.True(FileNameChecker.IsFilenameIllegal("~clip"));
            Assert.False(FileNameChecker.IsFilenameIllegal("clip~1"));
            Assert.True(FileNameChecker.IsFilenameIllegal("clip#1"));
            Assert.True(FileNameChecker.IsFilenameIllegal("a:b"));
            Assert.False(FileNameChecker.IsFilenameIllegal("clip 1.mp4"));
        }

        [Fact]
        public void TheDestinationFileNameGetsTheSourcesExtensionUnlessItHasIt()
        {
            Assert.Equal("clip.mp4", FileNameChecker.EnsureDestinationFileExtensionMatchesSource("clip", "/videos/a.mp4"));
            Assert.Equal("clip.mp4", FileNameChecker.EnsureDestinationFileExtensionMatchesSource("clip.mp4", "/videos/a.mp4"));
            // A different extension is kept, and the source's extension is appended after it
            // rather than replacing it.
            Assert.Equal("clip.avi.mp4", FileNameChecker.EnsureDestinationFileExtensionMatchesSource("clip.avi", "/videos/a.mp4"));
        }

        [Fact]
        public void TheTempFolderMustHoldTwoCopies()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "frames");
            var available = new DriveInfo(Path.GetTempPath().Substring(0, 1)).AvailableFreeSpace;

            Assert.True(DiskSpaceChecker.TempFolderHasSpaceForCopy(path));
            // Half the free space plus one byte, doubled, just exceeds what is free, so this
            // failing shows the check needs room for two copies.
            Assert.False(DiskSpaceChecker.TempFolderHasSpaceForCopy(new PublishDetail { FileSizeInBytes = (available / 2 + 1).ToString() }));
            File.Delete(path);
        }
    }
}
