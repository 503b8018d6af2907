/*
 * A plain Exception subclass for deserialization failures, offering the standard constructors; the
 * protected SerializationInfo constructor supports the [Serializable] attribute.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
    [Serializable]
    public class DeserializationFailureException : Exception
    {
        public DeserializationFailureException()
        {}

        public DeserializationFailureException(string message) : base(message)
        {}

        public DeserializationFailureException(string message, Exception inner) : base(message, inner)
        {}

        protected DeserializationFailureException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
