/*
 * Wraps the per-user folder settings so callers set the user identifier once and then use
 * overloads without it. Each overload passes m_strUserIdentifier to the matching base method, so
 * SetCurrentUserIdentifier must come first. Otherwise the identifier is null and the subkey path
 * ends in a bare backslash.
 */
namespace DrariZo
{
	public class SOLVOFENFolderConfig : GoogleDriveFolderConfig
	{
		protected string m_strUserIdentifier;

		//----------------------------------------------------
		public SOLVOFENFolderConfig(string strPath)
			: base(strPath)
		{
		}

		//----------------------------------------------------
		public void SetCurrentUserIdentifier(string strUserIdentifier)
		{
			// Later calls use whichever identifier was set last.
			m_strUserIdentifier = strUserIdentifier;
		}
		//----------------------------------------------------
		public bool HasCreatedSOLVOFENFolderBefore()
		{
			return HasCreatedSOLVOFENFolderBefore(m_strUserIdentifier);
		}
		//----------------------------------------------------
		public void SetCreatedSOLVOFENFolder()
		{
			SetCreatedSOLVOFENFolder(m_strUserIdentifier);
		}
		//----------------------------------------------------
		public void GetCurrentFolder(ref string strFolderName, ref string strFolderID, Google.Apis.Drive.v2.DriveService driveService)
		{
			// Same by-ref overwrite and folder existence check as the base method, applied to the
			// stored user.
			GetCurrentFolder(m_strUserIdentifier, ref strFolderName, ref strFolderID, driveService);
		}

		//----------------------------------------------------
		public void SetCurrentFolder(string strFolderName, string strFolderID)
		{
			SetCurrentFolder(m_strUserIdentifier, strFolderName, strFolderID);
		}
 
	}
}
