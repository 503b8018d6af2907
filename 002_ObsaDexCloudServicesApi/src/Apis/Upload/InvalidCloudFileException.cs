/*
 * StorageApiException subtype with the standard constructors: the protected one lets serialization
 * rebuild it, and the others pass the message and inner exception to the base.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
	[Serializable]
	public class InvalidCloudFileException : StorageApiException
	{
		public InvalidCloudFileException()
		{ }

		public InvalidCloudFileException(string message)
			: base(message)
		{ }

		public InvalidCloudFileException(string message, Exception inner)
			: base(message, inner)
		{ }

		protected InvalidCloudFileException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
