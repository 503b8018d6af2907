/*
 * Validates export file names and detects name clashes at a cloud destination. The name check
 * combines the OS invalid filename characters with a fixed extra set and rejects a leading tilde.
 * The display variant also shows a message listing the banned characters. The clash check first
 * appends the source extension to the target name when the two differ. It then looks for a file
 * with that name, either through the services provider's nested publish list or among already
 * loaded tree view models. If a match is found, it asks the user whether to overwrite.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using SharedLibrary.Product.UI.Interfaces;
using SharedLibrary.Product.UI.ViewModels;

namespace SharedLibrary.Product.UI.Implementation
{
	public class FileNameChecker
	{
		/// <summary>
		/// Banned only at index 0, so it is kept out of GetIllegalCharacters.
		/// </summary>
		private const string _charsNotAllowedAtStart = "~";
		private const string _charsNotAllowedAnywhere = "\\/:*?\"<>|#%";

		/// <summary>
		/// Shows an information box and returns true when the name is illegal, so callers can
		/// simply abort on true.
		/// </summary>
		public static bool IsFilenameIllegalDisplayErrorMessage(string stringToCheck)
		{
			if (IsFilenameIllegal(stringToCheck))
			{
				MessageBox.Show(
					Resources.Resources.IllegalCharactersFoundErrorMessage + Environment.NewLine +
					GetIllegalCharactersStringToDisplay(),
					Resources.Resources.ExportFileMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Null counts as illegal; an empty string passes. Examples: "~report" fails on the leading
		/// tilde and "a#b" fails on the #, but "a~b" passes.
		/// </summary>
		public static bool IsFilenameIllegal(string stringToCheck)
		{
			if (stringToCheck == null)
			{
				return true;
			}

			if (stringToCheck.IndexOfAny(_charsNotAllowedAtStart.ToArray()) == 0)
			{
				return true;
			}

			// Only whether any match exists matters, not its position.
			var indexOfIllegalChar = stringToCheck.LastIndexOfAny(GetIllegalCharacters());

			return indexOfIllegalChar >= 0;
		}

		public static string GetIllegalCharactersStringToDisplay()
		{
			// Control characters are left out of the displayed list, but IsFilenameIllegal still
			// rejects them.
			var invalidChars = Path.GetInvalidFileNameChars().Where(x => !Char.IsControl(x)).ToList();
			invalidChars.AddRange(_charsNotAllowedAnywhere.ToCharArray());
			invalidChars.AddRange(_charsNotAllowedAtStart.ToCharArray());

			// Removes the characters that appear both in the OS set and in the extra set.
			invalidChars = invalidChars.Distinct().ToList();

			// The empty seed leaves a leading space, which Trim removes, giving a
			// single-space-separated list.
			var str = invalidChars.Aggregate(string.Empty,
				(strOut, nextChar) => strOut + " " + nextChar);

			str = str.Trim();
			return str;
		}

		private static char[] GetIllegalCharacters()
		{
			var chars = new List<char>(Path.GetInvalidFileNameChars());
			chars.AddRange(_charsNotAllowedAnywhere.ToCharArray());
			return chars.Distinct().ToArray();
		}

		/// <summary>
		/// This routine will check to see if a file with name: sourceFilePath exists on the cloud destination in question.
		/// If it does exist, then we give the user a chance to enter a different file name, or they can choose to select
		/// the existing file and overwrite it
		/// </summary>
		/// <param name="servicesProvider"></param>
		/// <param name="sourceFilePath"></param>
		/// <param name="uploadLocation"></param>
		/// <returns>true - either file does not exist or they chose to overwrite, false - they didn't choose to overwrite the existing file</returns>
		public static bool CheckForExistingFileAndConfirmOverwrite(IServicesProvider servicesProvider, string sourceFilePath, IUploadLocation uploadLocation)
		{
			// Short-circuits, so the overwrite prompt appears only when a matching file exists.
			// Returns true when there is no match or the user answers Yes.
			return !FileNameChecker.DoesFileExistAtDestination(servicesProvider, uploadLocation, sourceFilePath) || FileNameChecker.ShowConfirmFileOverWriteMessage();
		}

		/// <summary>
		/// Compares against the selected folder's loaded children, otherwise against the first open
		/// PublishTreeRootVm. ExportFileName, not the source name, is the target.
		/// </summary>
		public static bool CheckForExistingFileAndConfirmOverwrite(CloudDestinationVm destinationVm, string sourceFilePath)
		{
			if (destinationVm.IsFolderSelected)
			{
				return CheckForExistingFileAndConfirmOverwrite(destinationVm.CurrentFolderSelection.Children, destinationVm.ExportFileName, sourceFilePath);
			}

			var destinationTabControlVm = destinationVm.DestinationControlVm as CloudDestinationControlVm;
			if (destinationTabControlVm != null)
			{
				foreach (var openPublishItem in destinationTabControlVm.OpenPublishTreeItems)
				{
					// Returns on the first root found; any other open levels are not searched.
					if (openPublishItem is PublishTreeRootVm)
					{
						return CheckForExistingFileAndConfirmOverwrite(openPublishItem.Children, destinationVm.ExportFileName, sourceFilePath);
					}
				}
			}
			// With no folder selected and no open root, there is nothing to compare against, so
			// the export proceeds without a prompt.
			return true;
		}

		private static bool CheckForExistingFileAndConfirmOverwrite(IEnumerable<PublishTreeItemVm> collection, string destinationFileName, string sourceFilePath)
		{
			return !FileNameChecker.DoesFileExistAtDestination(collection, destinationFileName, sourceFilePath) || FileNameChecker.ShowConfirmFileOverWriteMessage();
		}

		private static bool ShowConfirmFileOverWriteMessage()
		{
			// Only a Yes answer returns true.
			return MessageBox.Show(Resources.Resources.PromptToOverwriteFile, Resources.Resources.ExportFileMessageBoxTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
		}

		/// <summary>
		/// Appends rather than replaces. With source "data.csv", "report.txt" becomes
		/// "report.txt.csv" and "report" becomes "report.csv". The comparison is case-sensitive, so
		/// "x.CSV" also gains ".csv".
		/// </summary>
		public static string EnsureDestinationFileExtensionMatchesSource(string destinationFilename, string sourceFilePath)
		{
			string destination = destinationFilename;
			string sourceExtension = Path.GetExtension(sourceFilePath);
			if (Path.GetExtension(destination) != sourceExtension)
			{
				destination = destination + sourceExtension;
			}
			return destination;
		}

		private static bool DoesFileExistAtDestination(IServicesProvider servicesProvider, IUploadLocation uploadLocation, string sourceFilePath)
		{
			// A new UploadLocation carries the adjusted name, leaving the caller's IUploadLocation
			// unchanged.
			UploadLocation tempUploadLoc = new UploadLocation
			{
				DestinationId = uploadLocation.DestinationId,
				PublishId = uploadLocation.PublishId,
				ShareUrl = uploadLocation.ShareUrl,
				TargetFileName = EnsureDestinationFileExtensionMatchesSource(uploadLocation.TargetFileName, sourceFilePath),
				TargetFolderName = uploadLocation.TargetFolderName
			};

			var destination = new ObsaDex.CloudServices.Api.Apis.Library.Model.Destination() { DestinationId = tempUploadLoc.DestinationId };
			// Describes the target folder as a folder-type PublishSummary identified by the
			// location's PublishId.
			var publishSum = new ObsaDex.CloudServices.Api.Apis.Library.Model.PublishSummary() { FileName = tempUploadLoc.TargetFileName, PublishId = tempUploadLoc.PublishId, PublishType = ObsaDex.CloudServices.Api.Apis.Library.Model.PublishType.Folder };
			var pubSummaries = servicesProvider.ListNestedPublishes(destination, publishSum);
			foreach (var pubSum in pubSummaries.Publishes)
			{
				// Only file entries match, and names are compared case-insensitively, so a folder
				// with the same name does not trigger the prompt.
				if (pubSum.PublishType == ObsaDex.CloudServices.Api.Apis.Library.Model.PublishType.File && String.Compare(pubSum.FileName, tempUploadLoc.TargetFileName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks only the items directly in the collection; non-file items are skipped.
		/// </summary>
		private static bool DoesFileExistAtDestination(IEnumerable<PublishTreeItemVm> collection, string destinationFileName, string sourceFileName)
		{
			var destinationName = EnsureDestinationFileExtensionMatchesSource(destinationFileName, sourceFileName);

			foreach (var item in collection)
			{
				var filePub = item as FilePublishVm;
				if (filePub != null && String.Compare(destinationName, filePub.FileName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
