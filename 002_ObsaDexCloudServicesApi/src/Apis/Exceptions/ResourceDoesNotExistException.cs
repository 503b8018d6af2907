/*
 * A plain Exception subclass that CollectionApi throws on 404 Not Found when listing or deleting
 * collections; it has the standard constructors, including the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
    [Serializable]
    public class ResourceDoesNotExistException : Exception
    {
        public ResourceDoesNotExistException()
        {}

        public ResourceDoesNotExistException(string message) : base(message)
        {}

        public ResourceDoesNotExistException(string message, Exception inner) : base(message, inner)
        {}

        protected ResourceDoesNotExistException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
