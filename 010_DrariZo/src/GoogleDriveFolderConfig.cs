/*
 * Stores per-user Drive folder settings in the registry, under the base path plus a subkey named
 * by the user identifier. One value records that the SOLVOFEN folder was created. Two others hold
 * the name and ID of the default upload folder. GetCurrentFolder reads that name and ID, then
 * hands them with the Drive service to SOLVOFENGoogleDriveHelper.EnsureFolderExistsOnDrive.
 */
using System;

namespace DrariZo
{
	// Helper class that contains all folder information
	// for SOLVOFEN Google Drive
	public class GoogleDriveFolderConfig
	{
		protected string _RegPath;

		public GoogleDriveFolderConfig(string strPath)
		{
			_RegPath = strPath;
		}

		//----------------------------------------------------
		public bool HasCreatedSOLVOFENFolderBefore(string strUserIdentifier)
		{
 			string tempResult = SOLVOFENGoogleDriveHelper.ReadRegistryStringValue(PathForUser(strUserIdentifier), "SOLVOFENFolderCreated");
			// Any non-empty stored value counts as created, not just the "True" written below.
			return !String.IsNullOrEmpty(tempResult);
		
		}

		//----------------------------------------------------
		public void SetCreatedSOLVOFENFolder(string strUserIdentifier)
		{
			Microsoft.Win32.Registry.SetValue(PathForUser(strUserIdentifier), "SOLVOFENFolderCreated", "True");
		}
		//----------------------------------------------------
		public void GetCurrentFolder(string strUserIdentifier, ref string strFolderName, ref string strFolderID,  Google.Apis.Drive.v2.DriveService driveService)
		{

			// The caller's ref variables are replaced by the registry reads first, and the
			// existence check below may then change them again.
			strFolderName = SOLVOFENGoogleDriveHelper.ReadRegistryStringValue(PathForUser(strUserIdentifier), "DefaultUploadFolderName");
			strFolderID = SOLVOFENGoogleDriveHelper.ReadRegistryStringValue(PathForUser(strUserIdentifier), "DefaultUploadFolderID");
			
			// Check to make sure folder id specified actually still exists,
			// If it doesn't, defaulting to current SOLVOFEN Folder. 
			SOLVOFENGoogleDriveHelper.EnsureFolderExistsOnDrive(ref strFolderID, ref strFolderName, driveService);

		}

		//----------------------------------------------------
		public void SetCurrentFolder(string strUserIdentifier, string strFolderName, string strFolderID)
		{
 			Microsoft.Win32.Registry.SetValue(PathForUser(strUserIdentifier), "DefaultUploadFolderName", strFolderName);
			Microsoft.Win32.Registry.SetValue(PathForUser(strUserIdentifier), "DefaultUploadFolderID", strFolderID);
		}
		//----------------------------------------------------
		protected string PathForUser(string strUserIdentifier)
		{

			return _RegPath + "\\" + strUserIdentifier;
		}
	}
}
