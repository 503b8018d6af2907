/*
 * StorageApiException subtype with the standard constructors: the protected one lets serialization
 * rebuild it, and the others pass message and inner exception on.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	[Serializable]
	public class RequestFormatException : StorageApiException
	{
		public RequestFormatException()
		{ }

		public RequestFormatException(string message)
			: base(message)
		{ }

		public RequestFormatException(string message, Exception inner)
			: base(message, inner)
		{ }

		protected RequestFormatException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
