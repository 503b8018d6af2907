/*
 * Raised by HandleErrorsFromResponse when an invalid_request error carries the
 * invalid_user_credentials detail. The message names the email that
 * ResourceOwnerPasswordCredentialAccessTokenProvider passes in, and it is empty for the other
 * providers.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.OAuth
{
    [Serializable]
    public class AuthenticationFailedException : AccessTokenRequestFailedException
    {
        public AuthenticationFailedException()
        {
        }

        public AuthenticationFailedException(string message) : base(message)
        {
        }

        public AuthenticationFailedException(string message, Exception inner) : base(message, inner)
        {
        }

        protected AuthenticationFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
