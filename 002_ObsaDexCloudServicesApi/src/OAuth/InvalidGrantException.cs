/*
 * Raised by HandleErrorsFromResponse when the STS body reports invalid_grant, for the password,
 * authorization code or refresh grant that was sent. It is a kind of
 * AccessTokenRequestFailedException.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.OAuth
{
    [Serializable]
    public class InvalidGrantException : AccessTokenRequestFailedException
    {
        public InvalidGrantException()
        {
        }

        public InvalidGrantException(string message) : base(message)
        {
        }

        public InvalidGrantException(string message, Exception inner) : base(message, inner)
        {
        }

        protected InvalidGrantException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
