using System.Collections.Generic;
using ObsaDex.CloudServices.Api.Apis.Upload;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    /// <summary>
    /// Splits a file's chunks into the batches that are uploaded together.
    /// </summary>
    internal interface IChunkBatcher
    {
        IEnumerable<IChunkBatch> PartitionChunksIntoBatches(IEnumerable<ChunkData> chunkData);
    }
}
