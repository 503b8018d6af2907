/*
 * User profile returned when PresentationClient signs in: id, email, display name and whether the
 * user may create.
 */
namespace ObsaDex.CloudServices.Api.Apis.Presentation.Model
{
    public class PresentProfile
    {
        public string ObsaDexId { get; set; }
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public bool UserCanCreate { get; set; }
    }
}
