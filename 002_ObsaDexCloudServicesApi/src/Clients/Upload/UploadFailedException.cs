/*
 * Exception for a failed upload, with the standard message, inner-exception and serialization
 * constructors. It adds no data of its own.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    [Serializable]
    public class UploadFailedException : Exception
    {
        public UploadFailedException() { }

        public UploadFailedException(string message) : base(message) { }

        public UploadFailedException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Lets the exception cross serialization boundaries. Only the base Exception data is
        /// restored.
        /// </summary>
        protected UploadFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
