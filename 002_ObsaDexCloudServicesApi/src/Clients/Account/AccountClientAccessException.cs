/*
 * Raised by AccountClient when the default profile lacks the IsActivated or Email entries. It
 * wraps the resulting KeyNotFoundException so callers can tell missing access apart from profile
 * API failures.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Clients.Account
{
    [Serializable]
    public class AccountClientAccessException : Exception
    {
        public AccountClientAccessException()
        {
        }

        public AccountClientAccessException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// AccountClient uses this form so that the original KeyNotFoundException survives as the
        /// inner exception.
        /// </summary>
        public AccountClientAccessException(String message, Exception inner)
            : base(message, inner)
        {
        }

        protected AccountClientAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
