/*
 * Exception type that adds no data beyond the standard message and inner exception, so callers can
 * tell it apart only by its type.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    [Serializable]
    public class CompletePresentationFailedException : Exception
    {
        public CompletePresentationFailedException()
        {
        }

        public CompletePresentationFailedException(String message)
            : base(message)
        {
        }

        public CompletePresentationFailedException(String message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor, needed because the type is marked Serializable.
        /// </summary>
        protected CompletePresentationFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
