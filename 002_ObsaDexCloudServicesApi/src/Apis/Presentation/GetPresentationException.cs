/*
 * Serializable exception that derives straight from Exception rather than PresentApiException, so
 * a catch of PresentApiException lets it pass.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    [Serializable]
    public class GetPresentationException : Exception
    {
        public GetPresentationException()
        {
        }

        public GetPresentationException(string message)
            : base(message)
        {
        }

        public GetPresentationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Needed so a formatter can restore the Serializable type.
        /// </summary>
        protected GetPresentationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
