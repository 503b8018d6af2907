/*
 * Exception thrown by ShareApi.DeleteShare when the reply status is anything but 200 OK, carrying
 * the response's error string.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    [Serializable]
    public class DeleteShareException : Exception
    {
        public DeleteShareException()
        {
        }

        public DeleteShareException(string message)
            : base(message)
        {
        }

        public DeleteShareException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from SerializationInfo when it is deserialized.
        /// </summary>
        protected DeleteShareException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
