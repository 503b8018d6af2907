using ObsaDex.CloudServices.Api.Apis.Upload;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    /// <summary>
    /// Chunks of one file that go up in one request.
    /// </summary>
    internal interface IChunkBatch
    {
        long Size { get; }

        void UploadTo(IObsaDexStorageApi storageApi);
    }
}
