/*
 * Common base for the typed token-request failures, so one catch handles bad credentials, client,
 * grant or scope. It offers the usual constructors, including the protected one that
 * [Serializable] deserialization uses.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.OAuth
{
	[Serializable]
	public class AccessTokenRequestFailedException : Exception
	{
		public AccessTokenRequestFailedException()
		{
		}

		public AccessTokenRequestFailedException(string message) : base(message)
		{
		}

		public AccessTokenRequestFailedException(string message, Exception inner) : base(message, inner)
		{
		}

		protected AccessTokenRequestFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
