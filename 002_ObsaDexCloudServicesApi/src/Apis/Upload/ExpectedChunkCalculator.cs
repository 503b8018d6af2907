/*
 * Splits a byte count into numbered chunk descriptions of a fixed size, with the last chunk
 * holding the remainder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    public class ExpectedChunkCalculator
    {
        private readonly int _chunkSize;

        public ExpectedChunkCalculator(int chunkSize)
        {
            _chunkSize = chunkSize;
        }

        public List<ChunkMetadata> Calculate(long totalBytes)
        {
            // Rounding up gives a partial tail its own chunk: 10 bytes at size 4 makes 3 chunks of
            // 4, 4 and 2 bytes, and 0 bytes makes an empty list.
            var chunkCount = (int)Math.Ceiling((double)totalBytes / _chunkSize);
            long bytesLeft = totalBytes;

            return Enumerable.Range(0, chunkCount)
                .Select(chunkIndex =>
                {
                    var chunk = new ChunkMetadata
                    {
                        Index = chunkIndex,
                        SizeInBytes = (int)Math.Min(bytesLeft, _chunkSize)
                    };
                    bytesLeft -= _chunkSize;

                    return chunk;
                })
            .ToList();
        }
    }
}
