/*
 * Raised during PresentationClient sign-in when the user API reports the user is not authorized
 * for the presentation service; a PresentationClientException subtype.
 */
namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    [System.Serializable]
    public class PresentationUserUnauthorizedException : PresentationClientException
    {
        public PresentationUserUnauthorizedException() { }
        public PresentationUserUnauthorizedException(string message) : base(message) { }
        public PresentationUserUnauthorizedException(string message, System.Exception inner) : base(message, inner) { }
        protected PresentationUserUnauthorizedException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
