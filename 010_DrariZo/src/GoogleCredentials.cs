/*
 * Keeps OAuth token fields for one registry key path and moves them to and from the registry. Load
 * reads the access token, its issue time and the refresh token. Persist writes those three values
 * back. Clear blanks every field and then persists the empty state.
 */
using System;

namespace DrariZo
{
	class GoogleCredentials
	{
		private string _RegPath;
		public string _AccessToken ;
		public DateTime? _AccessTokenExpirationUtc ;
		public DateTime? _AccessTokenIssueDateUtc ;
		public string _RefreshToken ;
		public string _Scope;

  


		//----------------------------------------------------
		public GoogleCredentials(string strPath)
		{
			_RegPath = strPath;
  
		}

		//----------------------------------------------------
		public bool Load()
		{
			_AccessToken = SOLVOFENGoogleDriveHelper.ReadRegistryStringValue(_RegPath, "AccessToken"); 

			string tokenStr = SOLVOFENGoogleDriveHelper.ReadRegistryStringValue(_RegPath, "AccessTokenIssue");			
			// A missing or empty value leaves the issue time null; otherwise DateTime.Parse
			// converts the text and throws if it cannot read it.
			_AccessTokenIssueDateUtc = String.IsNullOrEmpty(tokenStr) ? (DateTime?) null : DateTime.Parse(tokenStr);

			_RefreshToken = SOLVOFENGoogleDriveHelper.ReadRegistryStringValue(_RegPath, "RefreshToken"); 
			// Success depends only on the access token, so a missing refresh token still returns
			// true.
			return string.IsNullOrEmpty(_AccessToken) ? false: true;
		}

		//----------------------------------------------------
		public bool Persist()
		{
			Microsoft.Win32.Registry.SetValue(_RegPath, "AccessToken", _AccessToken);
			// A null issue time is written as an empty string, which Load turns back into null.
			Microsoft.Win32.Registry.SetValue(_RegPath, "AccessTokenIssue", _AccessTokenIssueDateUtc.HasValue ? _AccessTokenIssueDateUtc.ToString() : String.Empty);
			Microsoft.Win32.Registry.SetValue(_RegPath, "RefreshToken", _RefreshToken);
			return true;
		}
  
		//----------------------------------------------------
		public bool Clear()
		{
			_AccessToken = _RefreshToken = _Scope = String.Empty;
			_AccessTokenExpirationUtc = 
				_AccessTokenIssueDateUtc = 
				_AccessTokenIssueDateUtc = null;

			// Persisting the blanked fields means the next Load returns false, because the stored
			// access token is now empty.
			return this.Persist();
		}
	}
}
