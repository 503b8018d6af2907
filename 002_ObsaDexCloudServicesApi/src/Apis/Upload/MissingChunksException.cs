/*
 * Exception carrying the list of chunks a storage upload still lacks, so a caller can re-send
 * exactly those chunks. The list travels with the exception through binary serialization as well
 * as through the constructors.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    [Serializable]
    public class MissingChunksException : Exception
    {
        public List<ChunkMetadata> MissingChunks { get; private set; }

        public MissingChunksException() { }

        public MissingChunksException(string message) : base(message) { }

        public MissingChunksException(string message, Exception exception) : base(message, exception) { }

        /// <summary>
        /// No message is given here, so Message is the default Exception text; callers read
        /// MissingChunks instead.
        /// </summary>
        public MissingChunksException(List<ChunkMetadata> missingChunks)
        {
            MissingChunks = missingChunks;
        }

        public MissingChunksException(string message, List<ChunkMetadata> missingChunks)
            : base(message)
        {
            MissingChunks = missingChunks;
        }

        public MissingChunksException(string message, List<ChunkMetadata> missingChunks, Exception inner)
            : base(message, inner)
        {
            MissingChunks = missingChunks;
        }

        /// <summary>
        /// Restores the list under the key "missingChunks", which must match the key written in
        /// GetObjectData or deserialization fails.
        /// </summary>
        protected MissingChunksException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info != null)
                MissingChunks = (List<ChunkMetadata>) info.GetValue("missingChunks", typeof (List<ChunkMetadata>));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The list is stored after the base data; a null list is written as null and restored
            // as null.
            info.AddValue("missingChunks", MissingChunks);
        }
    }
}
