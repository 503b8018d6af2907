/*
 * A PresentApiException subtype, so any catch of PresentApiException also catches it; it adds
 * nothing beyond the four usual exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    [Serializable]
    public class InvalidCredentialsException : PresentApiException
    {
        public InvalidCredentialsException()
        {
        }

        public InvalidCredentialsException(string message)
            : base(message)
        {
        }

        public InvalidCredentialsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Lets the type deserialize through its PresentApiException base.
        /// </summary>
        protected InvalidCredentialsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
