/*
 * Exception that MediaApi.PostMedia throws when the reply is not 200 OK; it sits in the root Api
 * namespace rather than with the presentation types.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api
{
    [Serializable]
    public class PostMediaException : Exception
    {
        public PostMediaException()
        {
        }

        public PostMediaException(string message)
            : base(message)
        {
        }

        public PostMediaException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor for the Serializable type.
        /// </summary>
        protected PostMediaException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
