/*
 * Raised during PresentationClient sign-in when the user API rejects the credentials; it derives
 * from PresentationClientException, so a base-type catch also handles it.
 */
namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    [System.Serializable]
    public class PresentationUserInvalidCredentials : PresentationClientException
    {
        public PresentationUserInvalidCredentials() { }
        public PresentationUserInvalidCredentials(string message) : base(message) { }
        public PresentationUserInvalidCredentials(string message, System.Exception inner) : base(message, inner) { }
        protected PresentationUserInvalidCredentials(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
