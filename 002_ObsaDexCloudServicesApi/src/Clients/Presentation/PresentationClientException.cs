/*
 * Base exception for presentation client errors. PresentationClient throws it directly when not
 * signed in or on unexpected presentation API errors, and the service-unavailable,
 * invalid-credential and unauthorized subclasses refine it.
 */
namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    [System.Serializable]
    public class PresentationClientException : System.Exception
    {
        public PresentationClientException() { }
        public PresentationClientException(string message) : base(message) { }
        public PresentationClientException(string message, System.Exception inner) : base(message, inner) { }
        protected PresentationClientException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
