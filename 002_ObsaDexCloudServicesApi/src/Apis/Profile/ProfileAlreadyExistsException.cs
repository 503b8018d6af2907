/*
 * Serializable exception deriving directly from Exception in the Profile namespace; it adds no
 * members beyond the four standard exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    [Serializable]
    public class ProfileAlreadyExistsException : Exception
    {
        public ProfileAlreadyExistsException()
        {
        }

        public ProfileAlreadyExistsException(string message)
            : base(message)
        {
        }

        public ProfileAlreadyExistsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Used by formatters to rebuild the exception from serialized data.
        /// </summary>
        protected ProfileAlreadyExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
