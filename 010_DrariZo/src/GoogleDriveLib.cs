/*
 * Connects a desktop client to Google Drive v2. It signs the user in with OAuth, keeps tokens
 * under a registry path through GoogleCredentials, and lists, uploads, downloads and shares files.
 * The constructor builds the code flow and reloads any saved token. A session then starts either
 * with LoadAccessToken on that token, or with RequestUserAuthorization followed by
 * ObtainAccessToken on the browser's callback URL. Both paths create _Service, which every Drive
 * call needs. Uploads and downloads share m_pProgress, m_dFileBytesTotal and m_cancel with the
 * progress handlers, so only one transfer can run at a time. CheckCancel turns the progress
 * object's cancel flag into cancellation of that transfer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Threading;
using System.IO;
using Newtonsoft.Json;
using Google.Apis.Upload;
using Google.Apis.Download;
using Google.Apis.Requests;
using Google.Apis.Util;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Services;
using Google.Apis.Drive.v2.Data;
using Google.Apis.Drive.v2;

namespace DrariZo
{
	public class GoogleDriveLib
	{
		/// <summary>
		/// Set by RequestUserAuthorization. While it is empty, GetUserAuthorizationURL returns
		/// false.
		/// </summary>
		private string m_AuthUri = string.Empty;
		/// <summary>
		/// Null until LoadAccessToken runs; every Drive request goes through it.
		/// </summary>
		private DriveService _Service;
		private UserCredential _UserCredential;
		private IAuthorizationCodeFlow _AuthCodeFlow;
		private GoogleCredentials _Credentials;
		/// <summary>
		/// The token handed to UserCredential. It comes from the saved credentials or from the code
		/// exchange, and it is replaced after each refresh.
		/// </summary>
		private TokenResponse _Token;
		private SOLVOFENFolderConfig _FolderConfig;
		private string m_strUserName = string.Empty;
		private string m_strEMail = string.Empty;
		/// <summary>
		/// Browser link of the last uploaded file, set by Upload_Response_Received and returned by
		/// GetUploadURL.
		/// </summary>
		private string m_strUploadURL = string.Empty;

		private IProgress m_pProgress;
		/// <summary>
		/// A new source is made for each transfer; CheckCancel cancels it from inside the progress
		/// callbacks.
		/// </summary>
		CancellationTokenSource m_cancel;
		/// <summary>
		/// Open only while UploadFile runs; it is closed and cleared before that method returns.
		/// </summary>
		private FileStream m_FileStream;
		private GoogleDrivePrivacySetting m_eFilePermission;
		/// <summary>
		/// Byte size of the current transfer. It is used both for the quota check and as the
		/// denominator of the progress percentage.
		/// </summary>
		private long m_dFileBytesTotal = 0;
		/// <summary>
		/// UploadFile resets this to null, and GetItems reports success only while it is null.
		/// </summary>
		private Exception m_Error = null;

		// Google's sign-in flow, with the servers of GoogleDriveDefines in place of its fixed ones.
		private class FlowInitializer : GoogleAuthorizationCodeFlow.Initializer
		{
			public FlowInitializer()
				: base(GoogleDriveDefines.AUTHORIZATION_SERVER_URL, GoogleDriveDefines.TOKEN_SERVER_URL, GoogleAuthConsts.RevokeTokenUrl)
			{
			}
		}

		//JSON-safe data holder class used with de-serialization of the
		//user info response.
		private class UserEMailJSonResponse
		{
			/// <summary>
			/// Newtonsoft matches these fields to the userinfo JSON keys by name; only email is
			/// read.
			/// </summary>
			public string id;
			public string email;
			public bool verified_email;
		}

		/// <summary>
		/// Replaced on every GetItems call and returned by GetDriveList; it is null before the
		/// first call.
		/// </summary>
		private IList<DriveItem> m_ListOfItems;
		//----------------------------------------------------
		public GoogleDriveLib(string strRegRoot)
		{
			Initialize(strRegRoot);
		}
		//----------------------------------------------------
		private bool Initialize(string strReg)
		{
						//Create flow
			_AuthCodeFlow = new GoogleAuthorizationCodeFlow(new FlowInitializer
			{
				ClientSecrets = new ClientSecrets
				{
					ClientId = GoogleDriveDefines.CLIENT_IDENTIFIER,
					ClientSecret = GoogleDriveDefines.CLIENT_SECRET
				},
				//YouTube scope allows uploads to YouTube
				Scopes = new[] { GoogleDriveDefines.GOOGLEDRIVE_SCOPE, GoogleDriveDefines.YOUTUBE_SCOPE, GoogleDriveDefines.EMAIL_SCOPE }
			});


			// For strReg "Software\App" this gives "HKEY_CURRENT_USER\Software\App\Google". Folder
			// settings and credentials are both stored under this key.
			var strGoogleRegPath = @"HKEY_CURRENT_USER\" + strReg + "\\" + "Google";

			_FolderConfig = new SOLVOFENFolderConfig(strGoogleRegPath);
			_Credentials = new GoogleCredentials(strGoogleRegPath);

			// _Token is set only when a saved token loads; otherwise it stays null and sign-in has
			// to go through the authorization URL. The .Value assumes Load filled in the issue
			// date.
			if (_Credentials.Load() == true)
			{
				_Token = new TokenResponse();
				_Token.AccessToken = _Credentials._AccessToken;
				_Token.Issued = _Credentials._AccessTokenIssueDateUtc.Value;
				_Token.RefreshToken = _Credentials._RefreshToken;
				_Token.Scope = _Credentials._Scope;
			}
 
			return true;
		}

		//----------------------------------------------------
		public bool RequestUserAuthorization(ref string strURL)
		{
			// The URL carries the flow's client id, scopes and REDIRECT_URI. After the user signs
			// in, the browser lands on a URL that StartsWithCallbackURL recognizes.
			var codeRequest = _AuthCodeFlow.CreateAuthorizationCodeRequest(GoogleDriveDefines.REDIRECT_URI);

			m_AuthUri = codeRequest.Build().ToString();
			strURL = m_AuthUri;
			return true;
		}

		//----------------------------------------------------
		public bool IsAuthenticated()
		{
			// Checks only the saved token fields, not _Service, so LoadAccessToken must still run
			// before any Drive call.
			return (_Credentials != null) && (!string.IsNullOrEmpty(_Credentials._AccessToken)) && (!string.IsNullOrEmpty(_Credentials._RefreshToken));
		}

		//----------------------------------------------------
		public bool GetUserAuthorizationURL(ref string strURL)
		{
			strURL = m_AuthUri;
			return (String.IsNullOrEmpty(m_AuthUri) ? false : true);
		}
	
		//----------------------------------------------------
		public bool GetUserName(ref string strUserName)
		{
			// Needs _Service, so it only works after LoadAccessToken has succeeded.
			AboutResource.GetRequest request = _Service.About.Get();
			About about = null;
			about = SOLVOFENGoogleDriveHelper.ExecuteRequestWithExponentialBackoff<About>(request);
			strUserName = about.Name;
			return false;
		}

		//----------------------------------------------------
		public bool GetUserEMail(ref string strUserEMail)
		{
			strUserEMail = m_strEMail;
			return true;
		}

		//----------------------------------------------------
		public bool GetUploadURL(ref string strURL)
		{
			strURL = m_strUploadURL;
			return true;
		}

		//----------------------------------------------------
		public static bool StartsWithCallbackURL(string strURL)
		{
			// A prefix match, so a callback that carries a query string still passes.
			return strURL.StartsWith(GoogleDriveDefines.REDIRECT_URI);
		}

		//----------------------------------------------------
		public bool ClearAccessToken()
		{
			// Only the saved credentials are cleared; _Token and _Service in this object are left
			// as they are.
			if (_Credentials != null)
				_Credentials.Clear();
			return true;
		}

		//----------------------------------------------------
		public bool LoadAccessToken()
		{
			_UserCredential = new UserCredential(_AuthCodeFlow, "me", _Token);
			
			// The refresh is blocked on with .Result, so the token saved below is always a fresh
			// one, whether it came from the registry or from a code exchange.
			bool bRefreshed = _UserCredential.RefreshTokenAsync(System.Threading.CancellationToken.None).Result;
			// The refresh puts a new token in the credential; that one is saved below.
			_Token = _UserCredential.Token;

			// With the credential as HTTP initializer, every request made by the service carries
			// the user's token.
			_Service = new DriveService(new BaseClientService.Initializer()
			{
				HttpClientInitializer = _UserCredential,
				BaseUri = GoogleDriveDefines.GOOGLEAPIS_URL + "drive/v2/"
			});

			// Saving the refreshed token lets the next constructor run skip the browser sign-in.
			_Credentials._AccessToken = _Token.AccessToken;
			_Credentials._AccessTokenIssueDateUtc = _Token.Issued;
			_Credentials._RefreshToken = _Token.RefreshToken;
			_Credentials._Scope = _Token.Scope;
			_Credentials.Persist();

			AboutResource.GetRequest request = _Service.About.Get();
			About about = null;
			about = SOLVOFENGoogleDriveHelper.ExecuteRequestWithExponentialBackoff<About>(request);
			// GetIsShared compares permission names against this value.
			m_strUserName = about.Name;

			// The e-mail must be known before SetCurrentUserIdentifier, because the folder
			// settings are kept per account.
			if (!ObtainUserEMail())
			{
				return false;
			}

			_FolderConfig.SetCurrentUserIdentifier(m_strEMail);

			return true;
		}

	
		//----------------------------------------------------
		public bool ObtainAccessToken(string strURL)
		{
			// Any navigation that is not the redirect is ignored, so the caller can pass every URL
			// the browser visits.
			if (StartsWithCallbackURL(strURL) == false)
				return false;

			// The substring "error" anywhere in the URL rejects it.
			if (strURL.Contains("error"))
				return false;

			// The code runs from "?code=" to the next parameter, such as "&scope=".
			string strCode = strURL.Substring(strURL.IndexOf("?") + 6).Split('&')[0];
			// The exchange is blocked on; LoadAccessToken then refreshes the token, builds the
			// service, saves the token and reads the user's name and e-mail.
			_Token = _AuthCodeFlow.ExchangeCodeForTokenAsync("", strCode, "http://localhost", CancellationToken.None).Result;

			return LoadAccessToken();
		}

		//----------------------------------------------------
		public bool ObtainUserEMail()
		{
			// Uses the service's HttpClient so the request carries the user's token. The e-mail
			// scope requested in Initialize makes the address available here.
			HttpResponseMessage response = _Service.HttpClient.GetAsync(GoogleDriveDefines.GOOGLEAPIS_URL + "oauth2/v3/userinfo").Result;
			string strResponseString = response.Content.ReadAsStringAsync().Result;
			UserEMailJSonResponse data = JsonConvert.DeserializeObject<UserEMailJSonResponse>(strResponseString);
			m_strEMail = data.email;
			return true;
		}

		//----------------------------------------------------
		public bool SpaceAvailableForUpload()
		{
			About about = null;
			AboutResource.GetRequest request = _Service.About.Get();
			about = SOLVOFENGoogleDriveHelper.ExecuteRequestWithExponentialBackoff<About>(request);

			// Example: total 15,000 and used 14,000 leave 1,000, so a 1,200-byte file fails the
			// check. If either quota value is null, the lifted subtraction yields null and the
			// check also fails.
			long? dBytesOverallLimit = about.QuotaBytesTotal-about.QuotaBytesUsed;

			if (!dBytesOverallLimit.HasValue || m_dFileBytesTotal > dBytesOverallLimit)
			{
				return false;
			}

			return true;
		}

		//----------------------------------------------------
		public bool UploadFile(string strPath, string strTitle, string strFolderID, IProgress pProgress, GoogleDrivePrivacySetting eFilePermission, ref bool bNoSpaceAvailable)
		{
			m_pProgress = pProgress;
			m_eFilePermission = eFilePermission;
			
			bool bResult = false;
			m_Error = null;

			Google.Apis.Drive.v2.Data.File body = new Google.Apis.Drive.v2.Data.File();
			body.Title = strTitle;
			body.MimeType = ValidTypeHelper.GetValidMimeType(strPath);

			String strName = String.Empty;
			// May change strFolderID through ref. If it ends up empty, no parent is set and the
			// file goes to Drive's root.
			SOLVOFENGoogleDriveHelper.EnsureFolderExistsOnDrive(ref strFolderID, ref strName, _Service);

			if (!string.IsNullOrEmpty(strFolderID))
			{
  				ParentReference parent = new ParentReference();
				parent.Id = strFolderID;
				List<ParentReference> listOfParentReferences = new List<ParentReference>();
				listOfParentReferences.Add(parent);
				body.Parents = listOfParentReferences;
			}


			FileInfo fileInfo = new FileInfo(strPath);
			// The size must be set before SpaceAvailableForUpload, which reads this field.
			m_dFileBytesTotal = fileInfo.Length;

			if (SpaceAvailableForUpload() == false)
			{
				bNoSpaceAvailable = true;
				return false;
			}

			m_FileStream = new System.IO.FileStream(strPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
 

			FilesResource.InsertMediaUpload request = _Service.Files.Insert(body, m_FileStream, ValidTypeHelper.GetValidMimeType(strPath));
			request.ChunkSize = 1024 * 256; // 256KB, the minimum required size of each chunk uploaded
			// The progress handler drives the percentage and cancellation; the response handler
			// records the link and applies the sharing permission.
			request.ProgressChanged += Upload_ProgressChanged;
			request.ResponseReceived += Upload_Response_Received;

			// Create the cancellation token.
			m_cancel = new CancellationTokenSource();
			// Progress callbacks can call CheckCancel, which cancels m_cancel and makes the wait
			// below throw.
			Task t = request.UploadAsync(m_cancel.Token);

			try
			{
				// Wait with cancel token.
				t.Wait(m_cancel.Token);
			}
			catch (OperationCanceledException)
			{
				// The upload is let finish, so that it reports to pProgress no more once this returns.
				try { t.Wait(); } catch (AggregateException) { }
			}

			// Reached after completion and after cancellation alike, so the result is true in both
			// cases.
			bResult = true;

			fileInfo = null;

			// Releases the file opened for the upload, including after a cancellation.
			if (m_FileStream != null)
				m_FileStream.Close();

			m_FileStream = null;

			return bResult;
		}

		//----------------------------------------------------
		public bool CheckIfSOLVOFENFolderExists()
		{
			// Check to see if we shouldn't bother looking.
			if (_FolderConfig.HasCreatedSOLVOFENFolderBefore())
				return true;

			// Constraint to only look at SOLVOFEN folder created in root.
			string[] strFolderQueryList = {
				 "title = '" + GoogleDriveDefines.SOLVOFEN_FOLDER_NAME +"'"
				,"'root' in parents"
				,"mimeType = 'application/vnd.google-apps.folder'"
				,"trashed = false"
			
			};

			// On a match the folder is recorded as created and made current, so later checks
			// return at once.
			Google.Apis.Drive.v2.Data.File file = SOLVOFENGoogleDriveHelper.GetFileIfItExistsByQuery(strFolderQueryList, _Service);
			if (file != null)
			{
				_FolderConfig.SetCreatedSOLVOFENFolder();
				_FolderConfig.SetCurrentFolder(file.Title, file.Id);
			 	return true;
			}
		return false;
		}

		//----------------------------------------------------
		public bool CreateSOLVOFENFolder()
		{
			// False here means the folder already exists. Below, false means creation failed, so
			// false is not always an error.
			if (CheckIfSOLVOFENFolderExists())
			{
				// Previously created folder.
				return false;
			}

			Google.Apis.Drive.v2.Data.File folder = new Google.Apis.Drive.v2.Data.File();
			folder.Title = GoogleDriveDefines.SOLVOFEN_FOLDER_NAME;
			folder.MimeType = "application/vnd.google-apps.folder";

			Google.Apis.Drive.v2.Data.File createdFolder = null;
			// No parents are set, so the folder is created in the root, which matches what
			// CheckIfSOLVOFENFolderExists looks for.
			FilesResource.InsertRequest fir = _Service.Files.Insert(folder);
			createdFolder = SOLVOFENGoogleDriveHelper.ExecuteRequestWithExponentialBackoff<Google.Apis.Drive.v2.Data.File>(fir);
 
			if (createdFolder == null || String.IsNullOrEmpty(createdFolder.Id))
			{
				return false;
			}

			// The new folder is made readable by anyone with the link (see GetPermissions).
			SetPermission(createdFolder.Id, GoogleDrivePrivacySetting.GOOGLEDRIVE_PublicWithLink);
			_FolderConfig.SetCreatedSOLVOFENFolder();
			_FolderConfig.SetCurrentFolder(createdFolder.Title, createdFolder.Id);
			return true;
		}

		//----------------------------------------------------
		public void GetCurrentFolder(ref string strFolderName, ref string strFolderID)
		{
				// _Service is passed so the folder settings can consult Drive.
				_FolderConfig.GetCurrentFolder(ref strFolderName, ref strFolderID, _Service);
		}

		//----------------------------------------------------
		public bool SetCurrentFolder(string strFolderName, string strFolderID)
		{
				_FolderConfig.SetCurrentFolder(strFolderName, strFolderID);
				return true;

		}

		//----------------------------------------------------
		public bool GetIsShared(Google.Apis.Drive.v2.Data.File file)
		{
			// Check if shared with me date is set to anything; that means file is in "Shared with me" view
			//or file permissions are on a different account.
			if (file.SharedWithMeDate != null || file.UserPermission.Type != "user")
				return true;
				// For any other file, makes sure it is still set for own account. If not, file is shared with other accounts.
			else if (String.IsNullOrEmpty(m_strUserName) == false)
			{
				// Only permission names are fetched. Any name that differs from the signed-in
				// user's name marks the folder as shared; for example, permissions named for the
				// user and one other account give true.
				PermissionsResource.ListRequest r = _Service.Permissions.List(file.Id);
				r.Fields = "items(name)";

				Google.Apis.Drive.v2.Data.PermissionList permList = null;
				permList = SOLVOFENGoogleDriveHelper.ExecuteRequestWithExponentialBackoff<Google.Apis.Drive.v2.Data.PermissionList>(r);
				foreach (Google.Apis.Drive.v2.Data.Permission perm in permList.Items)
				{
					if (perm.Name != m_strUserName)
						return true;

				}

			}
			return false;
		}

		//----------------------------------------------------
		public bool GetItems(string strQuery, bool filterInvalidFiles)
		{
			FilesResource.ListRequest request = _Service.Files.List();
			// Example: "'root' in parents" becomes "'root' in parents and trashed = false", and an
			// empty query becomes just "trashed = false".
			strQuery += String.IsNullOrEmpty(strQuery) ? "trashed = false" : " and trashed = false";
  			request.Q = strQuery;

			// Limits each page to these fields; nextPageToken has to be included for the paging
			// loop to work.
			request.Fields = "nextPageToken,items(id,title,mimeType,modifiedDate,downloadUrl,userPermission,fileExtension,fileSize,sharedWithMeDate,exportLinks)";
			m_ListOfItems = new List<DriveItem>();
			do
			{
				Google.Apis.Drive.v2.Data.FileList files = SOLVOFENGoogleDriveHelper.ExecuteRequestWithExponentialBackoff(request);
				// List the files.
				foreach (Google.Apis.Drive.v2.Data.File file in files.Items)
				{
					string strDocAltExportURL = String.Empty;
					string strDocAltExportExt = String.Empty;
					// Fills an export link and extension for Google-native documents, which have
					// no direct download URL.
					ValidTypeHelper.GetValidExportInfo(file.ExportLinks, ref strDocAltExportURL, ref strDocAltExportExt);

					// If we are filtering the list for "View All" 
					//  Only get file types with file extensions known to us or non-file such as google doc or unknown stuff too.
					if( filterInvalidFiles == false ||  ValidTypeHelper.IsValidItem(file, ValidTypeHelper.ValidFileFlags.ACCEPTALL)|| string.IsNullOrEmpty(strDocAltExportURL) == false)
					{
						// The shared check below runs only for folders, because it costs one
						// permissions request per item.
						bool isFolder = SOLVOFENGoogleDriveHelper.IsFolder(file.MimeType);
						string strExt = file.FileExtension;
						ValidTypeHelper.GetValidExtension(ref strExt, file.MimeType);
						// Fallbacks: the export extension when none is known, the export URL when
						// DownloadUrl is empty, -1 when the size is unknown, and the current time
						// when the modified date is missing.
						DriveItem di = new DriveItem(file.Title, file.Id, String.IsNullOrEmpty(strExt)  ? strDocAltExportExt : strExt,
							String.IsNullOrEmpty(file.DownloadUrl) ? strDocAltExportURL : file.DownloadUrl, 
							isFolder, isFolder == true ? GetIsShared(file) : false, file.FileSize == null ? -1 : file.FileSize.Value, 
							file.ModifiedDate == null ? DateTime.Now : file.ModifiedDate.Value);
						m_ListOfItems.Add(di);
					}

				}
				// Paging stops when Drive returns no next page token.
				request.PageToken = files.NextPageToken;
			} while (!String.IsNullOrEmpty(request.PageToken));

			return (m_Error == null);
		}
		
		//----------------------------------------------------
		public IList<DriveItem> GetDriveList() { return m_ListOfItems; }


		//----------------------------------------------------
		public bool DownloadFile(string strURL, string strFileLocation, long lFileSize, IProgress pProgress, ref bool bCanceled, ref bool bOutOfDiskSpace)
		{
			bool bResult = false;
 
			// An empty URL returns false before any local file is created.
			if (String.IsNullOrEmpty(strURL) == true)
				return bResult;

			m_pProgress = pProgress;
			m_dFileBytesTotal = lFileSize;

			// FileMode.Create truncates an existing file at this path.
			FileStream stream = new FileStream(strFileLocation, FileMode.Create, FileAccess.Write);
			MediaDownloader downloader = new MediaDownloader(_Service);
			// 256 × 1024 bytes, the same chunk size the upload uses.
			downloader.ChunkSize = 262144;
			downloader.ProgressChanged += new Action<IDownloadProgress>(downloader_ProgressChanged);

			// Create the cancellation token.
			m_cancel = new CancellationTokenSource();
			Task t = downloader.DownloadAsync(strURL, stream, m_cancel.Token);

			try
			{
				// Wait with cancel token.
				t.Wait(m_cancel.Token);
			}
			catch (OperationCanceledException)
			{
				// bCanceled is only ever set to true here, so its incoming value also decides the
				// result: if it is passed in as true, the method returns false and deletes the
				// file.
				bCanceled = true;
				// The download stops at its next chunk: it is let finish, so that it reports to
				// pProgress no more once this returns.
				try { t.Wait(); } catch (AggregateException) { }
			}
			if (bCanceled == false )
				bResult = true;


			if (stream != null && stream.CanWrite == true)
				stream.Close();

			// A canceled download leaves a partial file, which is removed here.
			if (bResult == false )
				System.IO.File.Delete(strFileLocation);

			return bResult;
		}
		//----------------------------------------------------

		private void downloader_ProgressChanged(Google.Apis.Download.IDownloadProgress obj)
		{
			if (m_pProgress != null && m_dFileBytesTotal > 0)
				m_pProgress.SetProgress((int) ((obj.BytesDownloaded * 100) / m_dFileBytesTotal));
			CheckCancel();
		}

		//----------------------------------------------------
		public bool DownloadThumb(string strFileLocation)
		{
			return true;
		}

		//----------------------------------------------------
		private Exception GetError()
		{ return m_Error; }

 		//----------------------------------------------------
		protected void Upload_ProgressChanged(Google.Apis.Upload.IUploadProgress obj)
		{
			if (m_pProgress != null && m_dFileBytesTotal > 0)
				m_pProgress.SetProgress((int)((obj.BytesSent * 100) / m_dFileBytesTotal));

			CheckCancel();
		}

		//----------------------------------------------------
		protected void Upload_Response_Received(Google.Apis.Drive.v2.Data.File obj)
		{
			// AlternateLink is the file's browser link.
			m_strUploadURL = obj.AlternateLink;
			// The permission chosen in UploadFile is applied as soon as Drive returns the created
			// file.
			SetPermission(obj.Id, m_eFilePermission);
		}

		private bool SetPermission(string strID, GoogleDrivePrivacySetting eFilePermission)
		{
			PermissionsResource.InsertRequest insertRequest = _Service.Permissions.Insert(GetPermissions(eFilePermission), strID);
			Google.Apis.Drive.v2.Data.Permission permission = SOLVOFENGoogleDriveHelper.ExecuteRequestWithExponentialBackoff(insertRequest);

			return true;
		}
		//----------------------------------------------------

		protected static Google.Apis.Drive.v2.Data.Permission GetPermissions(GoogleDrivePrivacySetting eFilePermission)
		{
			Google.Apis.Drive.v2.Data.Permission perm = new Google.Apis.Drive.v2.Data.Permission();

			// Set perms based on selected permissions GUI.
			switch (eFilePermission)
			{
				// Default falls through to the public cases, so every setting produces an
				// anyone-with-link reader permission.
				default:
 				case GoogleDrivePrivacySetting.GOOGLEDRIVE_Public:
 				case GoogleDrivePrivacySetting.GOOGLEDRIVE_PublicWithLink:
 
					//from developer doc
					perm.Value = "me";
					perm.Type = "anyone";
					perm.Role = "reader";
					perm.WithLink = true;
				break;
 
			}


			return perm;
		}

		//----------------------------------------------------
		protected void CheckCancel()
		{
			// Cancels at most once per transfer. m_cancel must already exist, which both transfer
			// methods ensure before they start.
			if ((m_pProgress != null)
				&& (m_pProgress.GetCanceled() == true)
				&& (m_cancel.IsCancellationRequested == false))
			{
				m_cancel.Cancel();
			}
		}
	}
}
