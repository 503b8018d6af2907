/*
 * Derives from LibraryApiException rather than Exception, so a handler catching the base type also
 * receives this missing-destination case; the constructors simply forward to the base.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
    [Serializable]
    public class DestinationDoesNotExistException : LibraryApiException
    {
        public DestinationDoesNotExistException() {}

        public DestinationDoesNotExistException(string message) : base(message) {}

        public DestinationDoesNotExistException(string message, Exception inner) : base(message, inner) {}

        protected DestinationDoesNotExistException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
