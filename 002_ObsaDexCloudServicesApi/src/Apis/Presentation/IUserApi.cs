using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    /// <summary>
    /// The signed-in user of the presentation service.
    /// </summary>
    public interface IUserApi
    {
        PresentProfile GetProfile();
    }
}
