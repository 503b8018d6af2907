/*
 * Exception from the library API for a publish it cannot find, with the usual constructors,
 * including the serialization one that rebuilds it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
    [Serializable]
    public class PublishDoesNotExistException : LibraryApiException
    {
        public PublishDoesNotExistException() {}

        public PublishDoesNotExistException(string message) : base(message) {}

        public PublishDoesNotExistException(string message, Exception inner) : base(message, inner) {}

        protected PublishDoesNotExistException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
