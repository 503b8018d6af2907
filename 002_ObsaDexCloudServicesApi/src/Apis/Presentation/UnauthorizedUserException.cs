/*
 * A PresentApiException subtype that UserApi throws when the service answers 401 Unauthorized, so
 * callers can tell that case apart from other failures.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    [Serializable]
    public class UnauthorizedUserException : PresentApiException
    {
        public UnauthorizedUserException()
        {
        }

        public UnauthorizedUserException(string message)
            : base(message)
        {
        }

        public UnauthorizedUserException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor; passes the serialized state to PresentApiException.
        /// </summary>
        protected UnauthorizedUserException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
