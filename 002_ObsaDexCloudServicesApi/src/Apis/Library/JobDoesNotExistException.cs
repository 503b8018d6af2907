/*
 * A LibraryApiException subtype for a missing job; catching the base type covers it too, and each
 * constructor simply forwards its arguments.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
    [Serializable]
    public class JobDoesNotExistException : LibraryApiException
    {
        public JobDoesNotExistException() {}

        public JobDoesNotExistException(string message) : base(message) {}

        public JobDoesNotExistException(string message, Exception inner) : base(message, inner) {}

        protected JobDoesNotExistException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
