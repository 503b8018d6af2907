/*
 * Declares the client side of storage uploads. A file path or a stream is uploaded and comes back
 * as an ObsaDexFile, either blocking or as a Task with an optional CancellationToken, and progress
 * and completion are raised as events. Settable properties tune chunk size, queued chunks,
 * concurrent requests, retries and chunks per request.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    /// <summary>
    /// Uploads files to storage in chunks and manages the stored files.
    /// </summary>
    public interface IStorageClient
    {
        int ChunkSize { get; set; }

        int MaxQueuedChunks { get; set; }

        int MaxConcurrentRequestsPerUpload { get; set; }

        int MaxUploadRetries { get; set; }

        uint ChunksPerRequest { get; set; }

        ObsaDexFile Upload(string filePath);

        /// <summary>
        /// The stream overloads take the file name as a separate argument, since a Stream carries
        /// no name.
        /// </summary>
        ObsaDexFile Upload(Stream stream, string fileName);

        Task<ObsaDexFile> UploadAsync(string filePath);

        Task<ObsaDexFile> UploadAsync(string filePath, CancellationToken token);

        Task<ObsaDexFile> UploadAsync(Stream stream, string fileName);

        Task<ObsaDexFile> UploadAsync(Stream stream, string fileName, CancellationToken token);

        Uri GetContentUri(string fileId);

        Task<Uri> GetContentUriAsync(string fileId);

        ObsaDexFile CreateFileFromUrl(string fileUrl);

        bool IsFileComplete(string fileId);

        Task<bool> IsFileCompleteAsync(string fileId);

        ObsaDexFile CopyFile(string existingFileId);

        Task<ObsaDexFile> CopyFileAsync(string existingFileId);

        void DeleteFile(string fileId);

        Task DeleteFileAsync(string fileId);

        /// <summary>
        /// Progress and completion arrive only through these events, so a handler must be attached
        /// before the upload starts if it is to see every report.
        /// </summary>
        event EventHandler<UploadProgressEventArgs> UploadProgressChanged;

        event EventHandler<UploadCompletedEventArgs> UploadCompleted;
    }
}
