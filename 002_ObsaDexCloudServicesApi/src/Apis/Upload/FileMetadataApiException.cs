/*
 * Exception that FileMetadataApi throws for 400, 403 or any status outside the expected codes; it
 * derives directly from Exception.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    [Serializable]
    public class FileMetadataApiException : Exception
    {
        public FileMetadataApiException()
        {
        }

        public FileMetadataApiException(string message) : base(message)
        {
        }

        public FileMetadataApiException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Restores state through the Exception base during deserialization.
        /// </summary>
        protected FileMetadataApiException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
