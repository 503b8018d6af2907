using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Sdk.Common;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    /// <summary>
    /// Client for uploading files to ObsaDex's File Storage Service
    /// </summary>
    public class StorageClient : IStorageClient
    {
        /// <summary>
        /// 4194304 is 4 × 1024 × 1024 bytes.
        /// </summary>
        public static readonly int MaxChunkSize = 4194304; // 4 MB
        public static readonly int DefaultNumUploadThreads = 4;
        public static readonly int DefaultMaxUploadRetries = 3;
        public static readonly int MaxNumChunksPerRequest = 16;
        /// <summary>
        /// 4 × 16 gives 64 chunks.
        /// </summary>
        public static readonly int DefaultMaxQueuedChunks = 4 * MaxNumChunksPerRequest;

        private readonly string _storageApiBaseUrl;
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        /// <summary>
        /// Defaults to one chunk per request. The setter keeps the value within 1 to 16.
        /// </summary>
        private uint _chunksPerRequest = 1;
        private int _chunkSize;

        public int ChunkSize
        {
            get { return _chunkSize; }
            set
            {
                // Only the upper bound is checked here.
                if (value > MaxChunkSize)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("The max chunk size allowed is {0}", MaxChunkSize));
                }
                _chunkSize = value;
            }
        }
        public int MaxQueuedChunks { get; set; }
        public int MaxConcurrentRequestsPerUpload { get; set; }
        public int MaxUploadRetries { get; set; }
        internal IObsaDexStorageApi StorageApi { get; set; }
        public uint ChunksPerRequest
        {
            get { return _chunksPerRequest; }
            set
            {
                if (value == 0)
                    throw new ArgumentException("Chunks per request cannot be 0.", "value");
                if (value > MaxNumChunksPerRequest)
                    throw new ArgumentException("Chunks per request cannot exceed " + MaxNumChunksPerRequest, "value");
                 _chunksPerRequest = value;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="StorageClient"/> class
        /// </summary>
        /// <param name="accessTokenProvider">Provides OAuth access tokens</param>
        /// <param name="storageApiBaseUrl">(Optional) the base url of the storage api (useful for dev/testing)</param>
        public StorageClient(IOauth2AccessTokenProvider accessTokenProvider, string storageApiBaseUrl = null)
        {
            // Assigned through the property so the size check applies to the default as well.
            ChunkSize = MaxChunkSize;
            MaxQueuedChunks = DefaultMaxQueuedChunks;
            MaxConcurrentRequestsPerUpload = DefaultNumUploadThreads;
            MaxUploadRetries = DefaultMaxUploadRetries;
            if (accessTokenProvider == null)
            {
                throw new InvalidOperationException("AccessTokenProvider cannot be null");
            }
            _storageApiBaseUrl = storageApiBaseUrl ?? ApiUrls.StorageBaseUrl;
            _accessTokenProvider = accessTokenProvider;
            StorageApi = new ObsaDexStorageApi(_accessTokenProvider, _storageApiBaseUrl);
        }

        /// <summary>
        ///     Uploads the file at the given path to storage
        /// </summary>
        /// <param name="filePath">Local path of the file that will be uploaded</param>
        /// <returns>Id of the file on storage service</returns>
        /// <exception cref="UploadFailedException">Thrown when the file upload fails</exception>
        public ObsaDexFile Upload(string filePath)
        {
            return Upload(filePath, CancellationToken.None);
        }

        private ObsaDexFile Upload(string filePath, CancellationToken token)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(String.Format("Could not find file {0} to upload", filePath));
            }

            using (var stream = File.OpenRead(filePath))
            {
                var fileInfo = new FileInfo(filePath);
                return Upload(stream, fileInfo.Name, token);
            }
        }

        /// <summary>
        ///     Uploads the given stream to storage
        /// </summary>
        /// <param name="stream">Stream of data to upload</param>
        /// <param name="fileName">Name of the file that will be stored</param>
        /// <returns>Id of the file on storage service</returns>
        /// <exception cref="UploadFailedException">Thrown when the file upload fails</exception>
        public ObsaDexFile Upload(Stream stream, string fileName)
        {
            return Upload(stream, fileName, CancellationToken.None);
        }

        /// <summary>
        /// All upload paths end here. Both wrappers and both async forms call this method.
        /// </summary>
        private ObsaDexFile Upload(Stream stream, string fileName, CancellationToken token)
        {
            // The stream must be seekable because its Length is read and every chunk is read by
            // seeking to its offset.
            if (!stream.CanRead || !stream.CanSeek)
            {
                throw new ArgumentException("Unsupported stream type given.");
            }
            // A file id is created on the service before any bytes are sent. Every chunk and the
            // delete-on-cancel path use that id.
            var result = StorageApi.NewUpload(fileName);
            var fileId = result.FileId;

            var streamLength = stream.Length;
            OnUploadProgressChanged(new UploadProgressEventArgs(fileName, streamLength, 0));

            var calculator = new ExpectedChunkCalculator(ChunkSize);
            var chunks = calculator.Calculate(streamLength).ToList();

            // The first pass sends every chunk. Later passes send only the chunks the service
            // reports as missing.
            var chunksToUpload = chunks;

            try
            {
                // Each pass uploads the pending chunks, then asks the service to complete the
                // file. Complete always receives the full chunk list. When retries run out,
                // UploadFailedException is thrown.
                for (int retry = 0; retry < MaxUploadRetries; ++retry)
                {
                    UploadChunks(fileId, stream, chunksToUpload, fileName, streamLength, token);

                    try
                    {
                        StorageApi.Complete(fileId, chunks);
                        OnUploadComplete(new UploadCompletedEventArgs(fileName));
                        var contentUri = GetContentUri(fileId);
                        return new ObsaDexFile {Id = fileId, ContentUrl = contentUri.AbsoluteUri};
                    }
                    catch (MissingChunksException ex)
                    {
                        // The next pass resends only the chunks named in the exception.
                        chunksToUpload = ex.MissingChunks;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // On cancellation the partly uploaded file is deleted on the service, then the
                // cancellation is rethrown to the caller.
                StorageApi.DeleteFile(fileId);
                throw;
            }
            throw new UploadFailedException(String.Format("Upload failed exceeded max retry count: {0}", MaxUploadRetries));
        }

        /// <summary>
        ///     Uploads the file at the given path to storage in an asynchronous operation
        /// </summary>
        /// <param name="filePath">Local path of the file that will be uploaded</param>
        /// <returns>A task that will return the Id of the file on storage service</returns>
        public Task<ObsaDexFile> UploadAsync(string filePath)
        {
            return UploadAsync(filePath, CancellationToken.None);
        }

        public Task<ObsaDexFile> UploadAsync(string filePath, CancellationToken token)
        {
            // The token is passed to StartNew as well, so a token cancelled before the task starts
            // means the upload never begins.
            return Task.Factory.StartNew(() => Upload(filePath, token), token);
        }
        /// <summary>
        ///     Uploads the given stream to storage in an asynchronous operation
        /// </summary>
        /// <param name="stream">Stream that will be uploaded</param>
        /// <param name="fileName">The name of the file that will be stored</param>
        /// <returns>A task that will return the Id of the file on storage service</returns>
        public Task<ObsaDexFile> UploadAsync(Stream stream, string fileName)
        {
            return UploadAsync(stream, fileName, CancellationToken.None);
        }

        /// <summary>
        ///     Uploads the given stream to storage in an asynchronous operation
        /// </summary>
        /// <param name="stream">Stream that will be uploaded</param>
        /// <param name="fileName">The name of the file that will be stored</param>
        /// <param name="token">Token used for cancellation</param>
        /// <returns>A task that will return the Id of the file on storage service</returns>
        public Task<ObsaDexFile> UploadAsync(Stream stream, string fileName, CancellationToken token)
        {
            return Task.Factory.StartNew(() => Upload(stream, fileName, token), token);
        }

        /// <summary>
        ///     Request a URL for the file stored on ObsaDex Storage
        /// </summary>
        /// <param name="fileId">Id of the file already uploaded to storage</param>
        /// <returns>URL to a file stored on ObsaDex Storage</returns>
        /// <exception cref="System.ArgumentException">The id is null or whitespace.</exception>
        /// <exception cref="StorageApiException">There was a request error indicating that the requested file doesn't exists or has expired.</exception>
        public Uri GetContentUri(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            var response = StorageApi.GetFileMetadata(fileId);
            return response.ContentUri;
        }
        /// <summary>
        ///     Request a URL for the file stored on ObsaDex Storage
        /// </summary>
        /// <param name="fileId">Id of the file already uploaded to storage</param>
        /// <returns>URL to a file stored on ObsaDex Storage</returns>
        /// <exception cref="System.ArgumentNullException">The id is null.</exception>
        /// <exception cref="StorageApiException">There was a request error indicating that the requested file doesn't exists or has expired.</exception>
        public Task<Uri> GetContentUriAsync(string fileId)
        {
            // Only null is rejected here, unlike the whitespace check in the synchronous version.
            if (fileId == null)
            {
                throw new ArgumentNullException("fileId", "FileId cannot be null.");
            }

            var metaDataTask = StorageApi.GetFileMetadataAsync(fileId);

            return metaDataTask.ContinueAndPropagateExceptions(result => result.ContentUri);
        }

        public ObsaDexFile CreateFileFromUrl(string fileUrl)
        {
            Uri uri;
            // Only absolute URIs are accepted. Relative or malformed input throws before any
            // request is made.
            if (!Uri.TryCreate(fileUrl, UriKind.Absolute, out uri))
            {
                throw new ArgumentException("fileUrl must be a valid URI.", "fileUrl");
            }

            var result = StorageApi.NewUploadFromUrl(fileUrl);
            return new ObsaDexFile {Id = result.FileId, ContentUrl = result.FileUri};
        }

        public bool IsFileComplete(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            var metadata = StorageApi.GetFileMetadata(fileId);
            return metadata.IsComplete;
        }

        public Task<bool> IsFileCompleteAsync(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            var metaDataTask = StorageApi.GetFileMetadataAsync(fileId);

            return metaDataTask.ContinueAndPropagateExceptions(result => result.IsComplete);
        }

        public ObsaDexFile CopyFile(string existingFileId)
        {
            if (string.IsNullOrWhiteSpace(existingFileId))
            {
                throw new ArgumentException("existingFileId cannot be null or whitespace.", "existingFileId");
            }

            var result = StorageApi.CopyFile(existingFileId);
            return new ObsaDexFile { ContentUrl = result.FileUri, Id = result.FileId };
        }

        public Task<ObsaDexFile> CopyFileAsync(string existingFileId)
        {
            return StorageApi.CopyFileAsync(existingFileId)
                             .ContinueAndPropagateExceptions(result => new ObsaDexFile { ContentUrl = result.FileUri, Id = result.FileId });
        }

        /// <summary>
        /// Requests the storage service for the file to be deleted
        /// </summary>
        /// <param name="fileId">Id of file to be deleted</param>
        /// <exception cref="System.ArgumentException">If parameter <param name="fileId"/> is null or whitespace.</exception>
        /// <exception cref="RequestFormatException">If parameter <param name="fileId"/> is format wrong</exception>
        public void DeleteFile(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            StorageApi.DeleteFile(fileId);
        }

        /// <summary>
        /// Requests the storage service to delete the file in a asynchronous operation
        /// </summary>
        /// <param name="fileId">Id of file to be deleted</param>
        /// <returns>A task that will complete when the file deletion is done</returns>
        /// <exception cref="System.ArgumentException">If parameter <param name="fileId"/> is null or whitespace.</exception>
        public Task DeleteFileAsync(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            return StorageApi.DeleteFileAsync(fileId);
        }
        public event EventHandler<UploadProgressEventArgs> UploadProgressChanged;

        protected virtual void OnUploadProgressChanged(UploadProgressEventArgs e)
        {
            var handler = UploadProgressChanged;
            if (handler != null) 
                handler(this, e);
        }

        public event EventHandler<UploadCompletedEventArgs> UploadCompleted;

        protected virtual void OnUploadComplete(UploadCompletedEventArgs e)
        {
            var handler = UploadCompleted;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Reads and sends the given chunks in batches. At most MaxConcurrentRequestsPerUpload
        /// batch uploads run at once.
        /// </summary>
        private void UploadChunks(string fileId, Stream stream, IEnumerable<ChunkMetadata> chunks, string filename, long totalBytes, CancellationToken token)
        {
            var batcher = new ChunkBatcher(ChunksPerRequest);
            // Select is lazy, so each chunk is read from the shared stream on this thread when the
            // batches are enumerated. Upload tasks never touch the stream.
            var batches = batcher.PartitionChunksIntoBatches(chunks.Select(chunkMetaData => ReadChunkFromStream(fileId, stream, chunkMetaData)));
            using (var throttlingSemaphore = new SemaphoreSlim(MaxConcurrentRequestsPerUpload))
            {
                var allPosts = new List<Task>();

                long totalBytesUploadedSoFar = 0; 
                foreach (var batch in batches)
                {
                    token.ThrowIfCancellationRequested();
                    // Blocks until an upload slot is free, and stops waiting if the token is
                    // cancelled.
                    throttlingSemaphore.Wait(token);

                    // This copy gives each lambda its own batch, because the C# 4 foreach variable
                    // is shared across iterations.
                    var localBatch = batch;
                    // The slot is freed in a continuation once the upload task ends.
                    allPosts.Add(Task.Factory.StartNew(() => localBatch.UploadTo(StorageApi), token).ContinueWith(antecedent => throttlingSemaphore.Release(), token));

                    // Progress counts bytes handed to upload tasks, not bytes the service has
                    // confirmed.
                    totalBytesUploadedSoFar += batch.Size;
                    OnUploadProgressChanged(new UploadProgressEventArgs(filename, totalBytes, totalBytesUploadedSoFar));
                }

                // An upload task's fault ends in its continuation (Complete then names the chunks it
                // did not store). A cancelled token ends the continuations early, and WaitAll throws
                // an AggregateException for it, so a cancellation is passed on as one here.
                try
                {
                    Task.WaitAll(allPosts.ToArray());
                }
                catch (AggregateException) when (token.IsCancellationRequested)
                {
                }
                token.ThrowIfCancellationRequested();
            }
        }

        private ChunkData ReadChunkFromStream(string fileId, Stream stream, ChunkMetadata chunkMetadata)
        {
            // The offset is Index × ChunkSize. For example, index 3 with 4 MB chunks gives
            // 12582912. The cast to long keeps offsets past 2 GB from overflowing int.
            stream.Seek((long)chunkMetadata.Index * ChunkSize, SeekOrigin.Begin);
            var bytes = ReadBytes(stream, chunkMetadata.SizeInBytes);
            return new ChunkData(fileId, chunkMetadata.Index, bytes);
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than requested, so reading loops until the buffer is
        /// full. A read of 0 means the stream ended early, and the method throws.
        /// </summary>
        private static byte[] ReadBytes(Stream stream, int bytes)
        {
            var result = new Byte[bytes];
            var readSoFar = 0;
            while (readSoFar < bytes)
            {
                var readThisTime = stream.Read(result, readSoFar, bytes - readSoFar);
                if (readThisTime == 0)
                {
                    var message = String.Format(
                        "Expected stream to contain {0} more bytes, but hit end of stream after {1} bytes", bytes, readSoFar);
                    throw new ArgumentException(message);
                }
                readSoFar += readThisTime;
            }
            return result;
        }
    }
}
