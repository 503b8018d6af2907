/*
 * Uploads one chunk through the storage API's single-chunk call and turns StorageApiException into
 * UploadFailedException.
 */
using ObsaDex.CloudServices.Api.Apis.Upload;
using SystemWrapper.IO;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    internal class SingleChunkBatch : IChunkBatch
    {
        private readonly ChunkData _chunkData;
        
        public SingleChunkBatch(ChunkData chunkData)
        {
            _chunkData = chunkData;
        }

        public void UploadTo(IObsaDexStorageApi storageApi)
        {
            try
            {
                var chunk = new MemoryStreamWrap(_chunkData.GetChunkStream());
                // Sends the chunk's file id, index and size, with its stream wrapped in
                // MemoryStreamWrap.
                storageApi.UploadFileChunk(_chunkData.FileId, _chunkData.Index, chunk, _chunkData.Size);
            }
            catch (StorageApiException ex)
            {
                throw new UploadFailedException(ex.Message, ex);
            }
        }

        public long Size
        {
            get { return _chunkData.Size; }
        }
    }
}
