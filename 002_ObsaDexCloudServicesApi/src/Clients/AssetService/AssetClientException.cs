/*
 * Thrown by AssetClient before creating or deleting collections and assets when it holds no access
 * token provider, for example when it was built with needsAuth false.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Clients.AssetService
{
    [Serializable]
    public class AssetClientException : Exception
    {
        public AssetClientException()
        {
        }

        /// <summary>
        /// AssetClient uses this form with a plain "not authenticated" message.
        /// </summary>
        public AssetClientException(String message)
            : base(message)
        {
        }

        public AssetClientException(String message, Exception inner)
            : base(message, inner)
        {
        }

        protected AssetClientException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
