/*
 * Base exception thrown by AccountApi and UserApi. The unauthorized, service-unavailable and
 * invalid-credentials exceptions derive from it, so one catch covers them all.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    [Serializable]
    public class PresentApiException : Exception
    {
        public PresentApiException()
        {
        }

        public PresentApiException(string message)
            : base(message)
        {
        }

        public PresentApiException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Restores the message and inner exception on deserialization.
        /// </summary>
        protected PresentApiException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
