/*
 * Exception thrown by ShareApi.GetShare for any status other than 200 OK; unlike its sibling share
 * exceptions, it lives in the Model namespace.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
    [Serializable]
    public class GetShareException : Exception
    {
        public GetShareException()
        {
        }

        public GetShareException(string message)
            : base(message)
        {
        }

        public GetShareException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor required by the Serializable pattern.
        /// </summary>
        protected GetShareException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
