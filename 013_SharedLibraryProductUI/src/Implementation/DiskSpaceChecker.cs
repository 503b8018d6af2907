/*
 * Checks whether the temp folder's drive can hold a copy of a file. Both overloads require size
 * times multiplier (default 2) to be strictly below free space.
 */
using System.IO;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.Implementation
{
	public class DiskSpaceChecker
	{
		public static bool TempFolderHasSpaceForCopy(string path, int multiplier = 2)
		{
			// Takes only the first character of the temp path as the drive name, for example C
			// from C:\Temp\.
			var tempDrive = new DriveInfo(Path.GetTempPath().Substring(0, 1));

			var fileLength = new FileInfo(path).Length;
			return multiplier * fileLength < tempDrive.AvailableFreeSpace;
		}

		public static bool TempFolderHasSpaceForCopy(PublishDetail publishDetail, int multiplier = 2)
		{
			var tempDrive = new DriveInfo(Path.GetTempPath().Substring(0, 1));

			// long.Parse throws if FileSizeInBytes is null or not numeric.
			var fileLength = long.Parse(publishDetail.FileSizeInBytes);
			return multiplier * fileLength < tempDrive.AvailableFreeSpace;
		}
	}
}
