/*
 * Thrown by HandleErrorResponses on a 404. It derives from AssessmentApiException, so a handler
 * for the base type also catches it.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	[Serializable]
	public class AssessmentNotFoundException : AssessmentApiException
	{
		public AssessmentNotFoundException() { }
		public AssessmentNotFoundException(string message) : base(message) { }
		public AssessmentNotFoundException(string message, Exception inner) : base(message, inner) { }
		protected AssessmentNotFoundException(
		System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }
	}
}
