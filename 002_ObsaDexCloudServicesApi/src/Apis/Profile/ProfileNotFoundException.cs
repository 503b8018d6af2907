/*
 * Signals a missing profile. It derives from StorageApiException, so handlers for that base also
 * catch it. AccountClient catches it from GetProfile and rewraps it as ProfileApiException, with
 * the user id in the message.
 */
using System;
using System.Runtime.Serialization;
using ObsaDex.CloudServices.Api.Apis.Upload;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    [Serializable]
    public class ProfileNotFoundException : StorageApiException
    {
        public ProfileNotFoundException()
        {
        }

        public ProfileNotFoundException(String message) : base(message)
        {
        }

        public ProfileNotFoundException(String message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor that the Serializable attribute relies on to rebuild the
        /// exception.
        /// </summary>
        protected ProfileNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
