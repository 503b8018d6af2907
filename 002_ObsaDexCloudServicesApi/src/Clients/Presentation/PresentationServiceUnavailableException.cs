/*
 * Raised during PresentationClient sign-in when the user API reports the service unavailable; as a
 * PresentationClientException subtype it is also caught by handlers of the base type.
 */
namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    [System.Serializable]
    public class PresentationServiceUnavailableException : PresentationClientException
    {
        public PresentationServiceUnavailableException() { }
        public PresentationServiceUnavailableException(string message) : base(message) { }
        public PresentationServiceUnavailableException(string message, System.Exception inner) : base(message, inner) { }
        protected PresentationServiceUnavailableException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
