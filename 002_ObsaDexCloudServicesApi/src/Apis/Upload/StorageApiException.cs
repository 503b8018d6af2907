/*
 * Common base for storage API errors, with no members of its own. ProfileNotFoundException derives
 * from it, so catching this type also traps missing-profile failures.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    [Serializable]
    public class StorageApiException : Exception
    {
        public StorageApiException()
        {
        }

        public StorageApiException(String message)
            : base(message)
        {
        }

        public StorageApiException(String message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Restores the message and inner exception from serialized data, which the Serializable
        /// attribute needs.
        /// </summary>
        protected StorageApiException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
