/*
 * Plain holder for an access token and its owner's details; IsExpired is its only logic.
 */
using System;

namespace ObsaDex.CloudServices.Api.OAuth
{
    public class ObsaDexAccessToken
    {
        public ObsaDexAccessToken()
        { }

        public DateTime CreationTime { get; set; }
        public string Scope { get; set; }

        public bool IsExpired()
        {
            // Expiry is CreationTime plus ExpiresIn seconds, compared with local time: a token
            // created at 10:00:00 with ExpiresIn 3600 counts as expired from 11:00:00 on.
            var now = DateTime.Now;
            return now >= CreationTime.AddSeconds(ExpiresIn);
        }
        public string AccessToken { get; set; }
        public string TokenType { get; set; }
        public int ExpiresIn { get; set; }
        public string RefreshToken { get; set; }
        public string ObsadexId { get; set; }
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public string IsActivated { get; set; }
    }
}
