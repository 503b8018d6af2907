/*
 * Splits a chunk sequence into upload batches of at most _chunksPerRequest chunks, in input order;
 * a size of one yields SingleChunkBatch objects and larger sizes MultipleChunkBatch.
 */
using System.Collections.Generic;
using System.Linq;
using ObsaDex.CloudServices.Api.Apis.Upload;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    internal class ChunkBatcher : IChunkBatcher
    {
        private readonly uint _chunksPerRequest;

        public ChunkBatcher(uint chunksPerRequest)
        {
            _chunksPerRequest = chunksPerRequest;
        }

        public IEnumerable<IChunkBatch> PartitionChunksIntoBatches(IEnumerable<ChunkData> chunkData)
        {
            if (_chunksPerRequest == 1)
            {
                return chunkData.Select(chunk => new SingleChunkBatch(chunk));
            }

            // With 3 per request and 7 chunks, indices 0-2, 3-5 and 6 give batches of 3, 3 and 1.
            // The query is lazy, so a size of 0 throws DivideByZeroException only when enumerated.
            return chunkData
                .Select((data, index) => new {ChunkIndex = index, Chunk = data})
                .GroupBy(intermediary => intermediary.ChunkIndex/_chunksPerRequest)
                .Select(grouping => new MultipleChunkBatch(
                    grouping
                        .Select(intermediary => intermediary.Chunk)
                    ));
        }
    }
}
