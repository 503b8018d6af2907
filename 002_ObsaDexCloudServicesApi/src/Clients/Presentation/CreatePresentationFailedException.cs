/*
 * Raised when PresentationClient.CreatePresentation cannot create a share; it wraps both share API
 * failures and unexpected errors, keeping the original as the inner exception.
 */
namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    [System.Serializable]
    public class CreatePresentationFailedException : System.Exception
    {
        public CreatePresentationFailedException() { }
        public CreatePresentationFailedException(string message) : base(message) { }
        public CreatePresentationFailedException(string message, System.Exception inner) : base(message, inner) { }
        protected CreatePresentationFailedException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
