/*
 * Base exception for assessment client failures; HandleErrorResponses throws it for unexpected
 * status codes, passing the response's error string as the message.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	[Serializable]
	public class AssessmentApiException : Exception
	{
		public AssessmentApiException() { }
		public AssessmentApiException(string message) : base(message) { }
		public AssessmentApiException(string message, Exception inner) : base(message, inner) { }
		protected AssessmentApiException(
			SerializationInfo info,
			StreamingContext context) : base(info, context) { }
	}
}
