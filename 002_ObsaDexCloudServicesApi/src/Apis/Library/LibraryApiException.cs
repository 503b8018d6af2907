/*
 * A serializable common base for the library exceptions, such as the missing-destination and
 * missing-job types, so callers can catch all of them with one handler.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
    [Serializable]
    public class LibraryApiException : Exception
    {
        public LibraryApiException() {}

        public LibraryApiException(string message) : base(message) {}

        public LibraryApiException(string message, Exception inner) : base(message, inner) {}

        protected LibraryApiException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
