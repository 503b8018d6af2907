using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    /// <summary>
    /// Shares (presentations) of the presentation service, addressed by their hash.
    /// </summary>
    public interface IShareApi
    {
        ShareResponse CreateShare(CreateShareRequest shareRequest);

        void UpdateShare(string hash, UpdateShareRequest shareRequest);

        void DeleteShare(string hash);

        ShareResponse GetShare(string hash);
    }
}
