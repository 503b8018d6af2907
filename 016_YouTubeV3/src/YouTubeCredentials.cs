/*
 * Keeps one user's OAuth tokens as string values under a single registry key, given to the
 * constructor as a full path starting with the hive name. Load reads the access token, issue date
 * and refresh token. Persist writes those three back, and Clear empties every field, then persists
 * the empty values. Scope and expiration are never stored.
 */
using Microsoft.Win32;
using System;

namespace YouTubeV3
{
    public class YouTubeCredentials
    {
        string _RegPath;
        public string _AccessToken;
        public DateTime? _AccessTokenExpirationUtc;
        public DateTime? _AccessTokenIssueDateUtc;
        public string _RefreshToken;
        public string _Scope;

        public YouTubeCredentials(string strPath)
        {
            _RegPath = strPath;
        }

        public bool Load()
        {
            _AccessToken = ReadRegistryStringValue(_RegPath, "AccessToken");
            string strDate = ReadRegistryStringValue(_RegPath, "AccessTokenIssue");
            // The date is parsed with the current culture, matching the ToString in Persist, so a
            // saved date only reads back if the culture hasn't changed.
            _AccessTokenIssueDateUtc = string.IsNullOrEmpty(strDate) ? (DateTime?)null : DateTime.Parse(strDate);
            _RefreshToken = ReadRegistryStringValue(_RegPath, "RefreshToken");
            return !string.IsNullOrEmpty(_AccessToken);
        }

        public bool Persist()
        {
            Registry.SetValue(_RegPath, "AccessToken", _AccessToken);
            Registry.SetValue(_RegPath, "AccessTokenIssue", _AccessTokenIssueDateUtc.HasValue ? _AccessTokenIssueDateUtc.ToString() : string.Empty);
            Registry.SetValue(_RegPath, "RefreshToken", _RefreshToken);
            return true;
        }

        public bool Clear()
        {
            _AccessToken = _RefreshToken = _Scope = string.Empty;
            _AccessTokenExpirationUtc = _AccessTokenIssueDateUtc = null;

            Persist();

            return true;
        }

        protected string ReadRegistryStringValue(string strPath, string strKeyname)
        {
            // GetValue gives null when the key is missing and the default when only the value is
            // missing.
            Object o = Registry.GetValue(strPath, strKeyname, string.Empty);
            if (o == null)
            {
                return string.Empty;
            }
            return o.ToString();
        }
    }
}
