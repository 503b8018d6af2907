using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    /// <summary>
    /// Attaches uploaded media to a share.
    /// </summary>
    public interface IMediaApi
    {
        void PostMedia(MediaInfo mediaInfo);
    }
}
