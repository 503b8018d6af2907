/*
 * Exception thrown by ShareApi.CreateShare when the reply is not 201 Created, with the response's
 * error string as its message.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    [Serializable]
    public class CreateShareException : Exception
    {
        public CreateShareException()
        {
        }

        public CreateShareException(string message)
            : base(message)
        {
        }

        public CreateShareException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Lets the Serializable exception be rebuilt from serialized data.
        /// </summary>
        protected CreateShareException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
