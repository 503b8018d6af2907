/*
 * Exception type for profile API failures, with the standard constructors including the protected
 * one used for serialization.
 */
namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    [System.Serializable]
    public class ProfileApiException : System.Exception
    {
        public ProfileApiException() { }
        public ProfileApiException(string message) : base(message) { }
        public ProfileApiException(string message, System.Exception inner) : base(message, inner) { }
        protected ProfileApiException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
