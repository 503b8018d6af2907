/*
 * Exception type with the standard four constructors, including the protected serialization
 * constructor that [Serializable] needs so instances can be rebuilt from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Errors
{
	[Serializable]
	public class UnauthorizedException : Exception
	{
		public UnauthorizedException()
		{ }

		public UnauthorizedException(string message)
			: base(message)
		{ }

		public UnauthorizedException(string message, Exception inner)
			: base(message, inner)
		{ }

		protected UnauthorizedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
