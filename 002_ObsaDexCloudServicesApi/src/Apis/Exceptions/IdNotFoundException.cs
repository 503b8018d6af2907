/*
 * A plain Exception subclass signalling an id that was not found, with the standard parameterless,
 * message, inner-exception and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Exceptions
{
    [Serializable]
    public class IdNotFoundException : Exception
    {
        public IdNotFoundException()
        {}

        public IdNotFoundException(string message) : base(message)
        {}

        public IdNotFoundException(string message, Exception inner) : base(message, inner)
        {}

        protected IdNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
