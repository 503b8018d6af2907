/*
 * Raised by HandleErrorsFromResponse when an invalid_request error carries the invalid_scope
 * detail. Derives from AccessTokenRequestFailedException with the standard constructors.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.OAuth
{
    [Serializable]
    public class InvalidScopeException : AccessTokenRequestFailedException
    {
        public InvalidScopeException()
        {
        }

        public InvalidScopeException(string message) : base(message)
        {
        }

        public InvalidScopeException(string message, Exception inner) : base(message, inner)
        {
        }

        protected InvalidScopeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
