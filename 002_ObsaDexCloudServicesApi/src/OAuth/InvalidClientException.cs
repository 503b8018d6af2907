/*
 * Raised by HandleErrorsFromResponse when the STS body reports invalid_client, meaning the client
 * id or secret was refused. Derives from AccessTokenRequestFailedException with the standard
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.OAuth
{
    [Serializable]
    public class InvalidClientException : AccessTokenRequestFailedException
    {
        public InvalidClientException()
        {
        }

        public InvalidClientException(string message) : base(message)
        {
        }

        public InvalidClientException(string message, Exception inner) : base(message, inner)
        {
        }

        protected InvalidClientException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
