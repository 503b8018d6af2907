/*
 * Uploads several chunks of one file in a single storage API call, keyed by per-chunk metadata,
 * and reports their combined size.
 */
using System.Collections.Generic;
using System.Linq;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    internal class MultipleChunkBatch : IChunkBatch
    {
        private readonly IEnumerable<ChunkData> _chunkData;

        public MultipleChunkBatch(IEnumerable<ChunkData> chunkData)
        {
            _chunkData = chunkData;
        }

        public void UploadTo(IObsaDexStorageApi storageApi)
        {
            // Each chunk's stream is opened and wrapped while the lookup is built, before any
            // request is made.
            var metadataChunkDataLookupTable = _chunkData.ToDictionary(
                chunkData => new ChunkMetadata {Index = chunkData.Index, SizeInBytes = chunkData.Size}, 
                chunkData => new SystemWrapper.IO.MemoryStreamWrap(chunkData.GetChunkStream()) as SystemWrapper.IO.IStreamWrap);

            try
            {
                // The whole batch is sent under the first chunk's FileId; First throws
                // InvalidOperationException on an empty batch, and that exception is not wrapped.
                var fileId = _chunkData.First().FileId;
                storageApi.UploadFileChunkMultiple(fileId, metadataChunkDataLookupTable);
            }
            catch (StorageApiException ex)
            {
                throw new UploadFailedException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Recomputed by enumerating the chunks again on every read.
        /// </summary>
        public long Size
        {
            get { return _chunkData.Sum(data => data.Size); }
        }
    }
}
