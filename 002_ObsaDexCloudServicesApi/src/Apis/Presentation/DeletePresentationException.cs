/*
 * Serializable exception that derives directly from Exception rather than PresentApiException, so
 * handlers that catch PresentApiException do not catch it.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    [Serializable]
    public class DeletePresentationException : Exception
    {
        public DeletePresentationException()
        {
        }

        public DeletePresentationException(string message)
            : base(message)
        {
        }

        public DeletePresentationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor, where the base class restores the message and inner
        /// exception.
        /// </summary>
        protected DeletePresentationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
