/*
 * Exception thrown by ShareApi.UpdateShare when the server answers anything other than 204 No
 * Content.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    [Serializable]
    public class UpdateShareException : Exception
    {
        public UpdateShareException()
        {
        }

        public UpdateShareException(string message)
            : base(message)
        {
        }

        public UpdateShareException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, which the Serializable type needs.
        /// </summary>
        protected UpdateShareException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
