/*
 * A plain Exception subclass that CollectionApi.CreateCollection throws when the server answers
 * 409 Conflict; it has the standard constructors, including the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
    [Serializable]
    public class ResourceAlreadyExistsException : Exception
    {
        public ResourceAlreadyExistsException()
        {}

        public ResourceAlreadyExistsException(string message) : base(message)
        {}

        public ResourceAlreadyExistsException(string message, Exception inner) : base(message, inner)
        {}

        protected ResourceAlreadyExistsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
