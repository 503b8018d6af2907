/*
 * Declares the storage calls that a chunked upload goes through. NewUpload or NewUploadFromUrl
 * yields a NewResult. Chunks then go up one at a time with an index and a byte count, or several
 * at once keyed by ChunkMetadata. Complete is given the list of chunks the file should have.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models;
using SystemWrapper.IO;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    /// <summary>
    /// The storage service: new files, their chunks, completion, metadata, copies and deletes.
    /// </summary>
    public interface IObsaDexStorageApi
    {
        NewResult NewUpload(string fileName);

        NewResult NewUploadFromUrl(string fileUrl);

        Task<NewResult> NewUploadFromUrlAsync(string fileUrl);

        void UploadFileChunk(string fileId, long chunkIndex, IStreamWrap stream, int sizeInBytes);

        void UploadFileChunkMultiple(string fileId, IDictionary<ChunkMetadata, IStreamWrap> chunks);

        FileMetadata GetFileMetadata(string fileId);

        Task<FileMetadata> GetFileMetadataAsync(string fileId);

        /// <summary>
        /// Complete, NewUpload and the chunk calls have only a blocking form, while copies,
        /// deletes, metadata reads and URL uploads also have Task forms.
        /// </summary>
        void Complete(string fileId, List<ChunkMetadata> expectedChunks);

        NewResult CopyFile(string existingFileId);

        Task<NewResult> CopyFileAsync(string existingFileId);

        void DeleteFile(string fileId);

        Task DeleteFileAsync(string fileId);
    }
}
