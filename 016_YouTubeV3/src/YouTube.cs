/*
 * Signs a user into Google with OAuth 2 and uploads a video with its metadata to YouTube,
 * reporting progress on the way. The constructor builds the sign-in flow and loads any saved token
 * from the registry. A caller then either calls LoadAccessToken to refresh that saved token, or
 * builds a sign-in URL, lets the user sign in, and passes the redirect URL to
 * ObtainAccessInfoFromURL. Both paths end in LoadAccessToken, which creates the YouTubeService
 * that uploads, category lists, the account check and the e-mail lookup need. UploadFile blocks
 * until the chunked upload ends, while its event handlers report progress, cancel on request, keep
 * the watch URL and post captions. Caught sign-in and upload failures go into m_Error for GetError
 * and GetErrorString instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using Google;
using Google.Apis;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Requests;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Http;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Upload;
using Google.Apis.Util;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;
using Newtonsoft.Json;

namespace YouTubeV3
{
    public class YouTube
    {
        /// <summary>
        /// Null until LoadAccessToken succeeds; every call made through the API goes through it.
        /// </summary>
        private YouTubeService _Service;
        private UserCredential _UserCredential;
        /// <summary>
        /// Built once in the constructor and used for the sign-in URL, the code exchange and each
        /// token refresh.
        /// </summary>
        private IAuthorizationCodeFlow _AuthCodeFlow;
        private string m_AuthUri;

        /// <summary>
        /// Set by each UploadFile and read when the upload response arrives; an empty value skips
        /// the caption post.
        /// </summary>
        private string m_strCaptionsFile = string.Empty;

        /// <summary>
        /// Filled by GetCategories; GetCategory indexes it, so GetCategories must run first.
        /// </summary>
        private IList<VideoCategory> m_Categories;

        private Exception m_Error;
        private IProgress m_Progress;
        /// <summary>
        /// Length of the file being uploaded, the divisor for the percent sent.
        /// </summary>
        private long m_lBytesTotal;
        /// <summary>
        /// Set only when an upload response arrives and not cleared by UploadFile.
        /// </summary>
        private string m_strURL;

        private string _strEMail;

        public enum Privacy
        {
            Public,
            Private,
            Unlisted,
        }

        public enum Comments
        {
            Comments_Allowed,
            Comments_Denied,
            Comments_Moderated,
        }

        private YouTubeCredentials _Credentials;
        /// <summary>
        /// Comes from the registry or from a code exchange, and is replaced by the refreshed token
        /// in LoadAccessToken.
        /// </summary>
        private TokenResponse _Token;

         /// <summary>
         /// New for each upload; the progress handler cancels it when m_Progress asks to stop.
         /// </summary>
         private CancellationTokenSource m_cancel;

        // Google's sign-in flow, with the servers of YouTubeDefines in place of its fixed ones.
        private class FlowInitializer : GoogleAuthorizationCodeFlow.Initializer
        {
            public FlowInitializer()
                : base(YouTubeDefines.AUTHORIZATION_SERVER_URL, YouTubeDefines.TOKEN_SERVER_URL, GoogleAuthConsts.RevokeTokenUrl)
            {
            }
        }

        /// <summary>
        /// Field names match the keys of the userinfo JSON; only email is read.
        /// </summary>
        private class UserEMailJSonResponse
        {
            public string id;
            public string email;
            public bool verified_email;
        }

        /// <summary>
        /// strRegRoot is a path below HKEY_CURRENT_USER, so "Software\\App" gives the key
        /// "HKEY_CURRENT_USER\\Software\\App\\Google".
        /// </summary>
        public YouTube(string strRegRoot)
        {
            _AuthCodeFlow = new GoogleAuthorizationCodeFlow(new FlowInitializer
            {
                ClientSecrets = new ClientSecrets
                {
                    ClientId = YouTubeDefines.CLIENT_IDENTIFIER,
                    ClientSecret = YouTubeDefines.CLIENT_SECRET
                },
                Scopes = new[] { YouTubeDefines.YOUTUBE_SCOPE, YouTubeDefines.GOOGLEDRIVE_SCOPE, YouTubeDefines.EMAIL_SCOPE }
            });

            string strPath = "HKEY_CURRENT_USER\\" + strRegRoot + "\\" + "Google";
            _Credentials = new YouTubeCredentials(strPath);
            if(_Credentials.Load())
            {
                _Token = new TokenResponse();
                _Token.AccessToken = _Credentials._AccessToken;
                _Token.Issued = _Credentials._AccessTokenIssueDateUtc.Value;
                _Token.RefreshToken = _Credentials._RefreshToken;
                _Token.Scope = _Credentials._Scope;
            }
        }

        /// <summary>
        /// Checks only that both stored tokens are non-empty, not whether they still work.
        /// </summary>
        public bool IsAuthenticated()
        {
            return _Credentials != null && !string.IsNullOrEmpty(_Credentials._AccessToken) && !string.IsNullOrEmpty(_Credentials._RefreshToken) ;
        }

        /// <summary>
        /// Only the stored credentials are emptied and persisted; _Token and _Service keep their
        /// values.
        /// </summary>
        public bool ClearAccessToken()
        {
            if(_Credentials != null)
            {
                _Credentials.Clear();
            }
            return true;
        }

        public bool CreateOAuth2AuthorizationURL(ref string strURL)
        {
            AuthorizationCodeRequestUrl authorizationUrl = _AuthCodeFlow.CreateAuthorizationCodeRequest(YouTubeDefines.REDIRECT_URI);
            m_AuthUri = strURL = authorizationUrl.Build().ToString();
            return true;
        }

        public bool GetUserAuthorizationURL(ref string strURL)
        {
            strURL = m_AuthUri;
            return !string.IsNullOrEmpty(m_AuthUri);
       }

        public static bool StartsWithCallbackURL(string strURL)
        {
            return strURL.StartsWith(YouTubeDefines.REDIRECT_URI);
        }

        /// <summary>
        /// Wraps _Token for the user id "me" and refreshes it synchronously; on failure it returns
        /// false and leaves _Service as it was.
        /// </summary>
        public bool LoadAccessToken()
        {
            _UserCredential = new UserCredential(_AuthCodeFlow, "me", _Token);

            bool result = false;
            try
            {
                // Result blocks until the refresh ends, and a failure arrives wrapped in an
                // AggregateException.
                result = _UserCredential.RefreshTokenAsync(CancellationToken.None).Result;
            }

            catch(AggregateException e)
            {
                m_Error = e;
            }

            if (!result)
            {
                return false;
            }

            // The credential adds its access token to each request the service sends, and BaseUri
            // follows GOOGLEAPIS_URL.
            _Service = new YouTubeService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = _UserCredential,
                BaseUri = YouTubeDefines.GOOGLEAPIS_URL + "youtube/v3/"
            });

            // Credentials are written back only after a successful refresh, with the new token it
            // put in the credential.
            _Token = _UserCredential.Token;
            _Credentials._AccessToken = _Token.AccessToken;
            _Credentials._AccessTokenIssueDateUtc = _Token.Issued;
            _Credentials._RefreshToken = _Token.RefreshToken;
            _Credentials._Scope = _Token.Scope;

            // Writes the access token, issue date and refresh token; the scope stays in memory
            // only.
            _Credentials.Persist();

            return true;
        }

        public bool ObtainAccessInfoFromURL(string strURL)
        {
            if(!StartsWithCallbackURL(strURL))
            {
                return false;
            }

            // Rejects any URL with "error" anywhere in it, not only in an error parameter.
            if(strURL.Contains("error"))
            {
                return false;
            }

            // Skips the six characters of "?code=", so the code must be the first query parameter;
            // it ends at the next parameter, such as "&scope=".
            string strCode = strURL.Substring(strURL.IndexOf("?") + 6).Split('&')[0];
            
            try
            {
                _Token = _AuthCodeFlow.ExchangeCodeForTokenAsync("", strCode, "http://localhost", CancellationToken.None).Result;
            }
            catch(AggregateException e)
            {
                m_Error = e;
                return false;
            }

            // A second round trip: the new token is refreshed once more, then saved.
            return LoadAccessToken();
        }

        /// <summary>
        /// Blocks until the upload ends and returns true only when it wasn't canceled and no error
        /// was stored.
        /// </summary>
        public bool UploadFile(string strFile, string strTitle, string strDescription, string strKeywords, string strCategory, string strCaptionFile, Privacy ePrivacy, Comments eComments, bool bUsersCanRateVideo,
                                   bool bUsersCanVoteComments,  IProgress pProgress, string strDevelopersTag)
        {
            // Resets the state shared with the event handlers before they can fire.
            m_Error = null;
            m_Progress = pProgress;
            m_strCaptionsFile = strCaptionFile;

             // Add the snippet.
            Video video = new Video();
            video.Snippet = new VideoSnippet();
            video.Snippet.Title = strTitle;
            video.Snippet.Description = strDescription;
            // Split keeps spaces, so "cats, dogs" gives the tags "cats" and " dogs".
            video.Snippet.Tags = strKeywords.Split(',');
            video.Snippet.CategoryId = strCategory; // See https://developers.google.com/youtube/v3/docs/videoCategories/list

            video.Status = new VideoStatus();
            // Any value outside the three cases leaves PrivacyStatus unset.
            switch (ePrivacy)
            {
                case Privacy.Public:
                    video.Status.PrivacyStatus = "public";
                    break;
                case Privacy.Private:
                    video.Status.PrivacyStatus = "private";
                    break;
                case Privacy.Unlisted:
                    video.Status.PrivacyStatus = "unlisted";
                    break;
            }

            // The Videos.Insert method call uploads the video file with its metadata; UploadAsync then
            // uploads the file in chunks.
            using (var fileStream = new FileStream(strFile, FileMode.Open, FileAccess.Read))
            {
                m_lBytesTotal = fileStream.Length;
                // Sends the snippet and status parts together with the file as its media body.
                var videosInsertRequest = _Service.Videos.Insert(video, "snippet,status", fileStream, "video/*");
                // 262144 bytes is 256 KiB, the unit the resumable upload needs chunk sizes to be a
                // multiple of.
                videosInsertRequest.ChunkSize = 262144;

                videosInsertRequest.ProgressChanged += videosInsertRequest_ProgressChanged;
                videosInsertRequest.ResponseReceived += videosInsertRequest_ResponseReceived;
                m_cancel = new CancellationTokenSource();

                var task = videosInsertRequest.UploadAsync(m_cancel.Token);

                try
                {
                    // Waiting on the cancel token ends the wait as soon as m_cancel is canceled,
                    // with an OperationCanceledException.
                    task.Wait(m_cancel.Token);

                    if(task.Result != null)
                    {
                        // The upload progress holds the exception of a failed upload and null
                        // after a success.
                        m_Error = task.Result.Exception;
                    }
                }
                catch(OperationCanceledException e)
                {
                    m_Error = e;
                }
            } //File stream

            return !m_cancel.IsCancellationRequested && m_Error == null;
        }

        private bool CheckIfCanceled()
        {
            if(m_Progress.GetCanceled()) //Check if we should cancel
            {
                return true;
            }

            return false;
       }

        /// <summary>
        /// Runs once the upload has created the video, with the new video's id.
        /// </summary>
        void videosInsertRequest_ResponseReceived(Video obj)
        {
            m_strURL = "https://www.youtube.com/watch?v=" + obj.Id;
            PostCaptions(obj.Id);
        }

        /// <summary>
        /// Posts the caption file through the service's HttpClient, so the request carries the
        /// user's token.
        /// </summary>
        private void PostCaptions(string strID)
        {
            if(string.IsNullOrEmpty(m_strCaptionsFile))
            {
                return;
            }

            // The video id goes between the video feed base and "/captions/".
            string strPostURL = YouTubeDefines.YOUTUBE_VIDEO_FEED + strID + "/captions/";

            byte[] rawData = File.ReadAllBytes(m_strCaptionsFile);

            HttpContent content = new ByteArrayContent(rawData);
            content.Headers.Add("Content-Language", "en");
            content.Headers.Add("Slug", "Selnozo Studio 8.4");
            content.Headers.Add("X-GData-Key", "key=YOUR_DEVELOPER_KEY");
            content.Headers.ContentType = new MediaTypeHeaderValue("application/vnd.youtube.timedtext");
            content.Headers.ContentType.CharSet = "UTF-8";

            // Failures of the caption post are caught and dropped, and its response is never read.
            try
            {
                HttpResponseMessage response = _Service.HttpClient.PostAsync(strPostURL, content).Result;
            }
            catch (Exception )
            {
            }
        }


        /// <summary>
        /// Each progress event checks for a stop request first, so a cancel takes effect at the
        /// next event.
        /// </summary>
        void videosInsertRequest_ProgressChanged(IUploadProgress obj)
        {
            if(CheckIfCanceled() && !m_cancel.IsCancellationRequested)
            {
                m_cancel.Cancel();
            }

            if(m_lBytesTotal > 0)
            {
                // For 524288 of 1048576 bytes sent this reports 50.0; a zero-length file reports
                // nothing.
                m_Progress.SetProgress(obj.BytesSent * 100.0 / m_lBytesTotal);
            }
        }

        public Exception GetError()
        {
            return m_Error;
        }

        public string GetErrorString()
        {
            if(m_Error == null)
            {
                return string.Empty;
            }
            return m_Error.Message;
        }

        /// <summary>
        /// Gives the address cached by ObtainUserEMail, or null before it ran, and always returns
        /// true.
        /// </summary>
        public bool GetUserEMail(ref string strUserEMail)
        {
            strUserEMail = _strEMail;
            return true;
        }

        /// <summary>
        /// Blocks on a GET of the user feed and reports false when the body contains
        /// "yt:incomplete".
        /// </summary>
        public bool IsLinkedAccount()
        {
            HttpResponseMessage response = _Service.HttpClient.GetAsync(YouTubeDefines.YOUTUBE_USER_QUERY).Result;
            string strUserInfo = response.Content.ReadAsStringAsync().Result;
            return strUserInfo.IndexOf("yt:incomplete") == -1;
        }

        public bool GetUploadURL(ref string strURL)
        {
            if(string.IsNullOrEmpty(m_strURL))
            {
                return false;
            }
            strURL = m_strURL;
            return true;
        }

        /// <summary>
        /// Lists the categories for the US region with titles in the current UI language, keeps
        /// only assignable ones, and returns false only when no service exists yet.
        /// </summary>
        public bool GetCategories(ref int nCount)
        {
            if(_Service == null)
            {
                return false;
            }

            var videoCategoriesListRequest = _Service.VideoCategories.List("snippet");
            videoCategoriesListRequest.RegionCode = "US";

            // CreateSpecificCulture turns a neutral name such as "fr" into a specific one such as
            // "fr-FR".
            videoCategoriesListRequest.Hl = CultureInfo.CreateSpecificCulture(System.Threading.Thread.CurrentThread.CurrentUICulture.Name).Name;


            var videoCategoriesListResponse = videoCategoriesListRequest.Execute();

            m_Categories = new List<VideoCategory>();
            foreach (var videoCategory in videoCategoriesListResponse.Items)
            {
                if(videoCategory.Snippet.Assignable == true)
                {                    
                    m_Categories.Add(videoCategory);
                }
            }

            nCount = m_Categories.Count;
            return true;
        }

        /// <summary>
        /// nIndex must lie in 0 to nCount-1 from the last GetCategories; strTerm is the id
        /// UploadFile takes as strCategory.
        /// </summary>
        public bool GetCategory(int nIndex, ref string strLabel, ref string strTerm)
        {
            strLabel = m_Categories[nIndex].Snippet.Title;
            strTerm = m_Categories[nIndex].Id;
            return true;
        }


        /// <summary>
        /// Blocks on the userinfo request; a response without an email field leaves _strEMail null.
        /// </summary>
        public bool ObtainUserEMail()
        {
            HttpResponseMessage response = _Service.HttpClient.GetAsync(YouTubeDefines.GOOGLEAPIS_URL + "oauth2/v3/userinfo").Result;
            string strUserEMail = response.Content.ReadAsStringAsync().Result;

            UserEMailJSonResponse strJSON = Newtonsoft.Json.JsonConvert.DeserializeObject<UserEMailJSonResponse>(strUserEMail);

            _strEMail = strJSON.email;
            return true;
        }
    }
}
