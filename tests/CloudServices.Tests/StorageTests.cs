/*
 * Tests the storage client's chunked upload against a running cloud. The chunk size is set to 1000
 * bytes so that small payloads span several chunks. The server's Storage store is told to fail
 * chunks to check resending, total failure and cancellation. Other tests copy and delete files,
 * create a file from a URL, and check the errors for a deleted file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using ObsaDex.CloudServices.Api.Apis.Upload;
using ObsaDex.CloudServices.Api.Clients.Upload;
using Xunit;

namespace CloudServices.Tests
{
    public class StorageTests : IDisposable
    {
        private readonly Cloud _cloud = new Cloud();
        private readonly StorageClient _client;

        public StorageTests()
        {
            _client = new StorageClient(_cloud.SignIn(), _cloud.Url) { ChunkSize = 1000 };
        }

        public void Dispose() { _cloud.Dispose(); }

        private static byte[] Bytes(int count)
        {
            // Each byte is i*7 cut to a byte, so index 40 gives 280, stored as 24. Two calls with
            // the same count yield equal arrays.
            return Enumerable.Range(0, count).Select(i => (byte)(i * 7)).ToArray();
        }

        [Fact]
        public void UploadsAFileInChunksAndReportsProgress()
        {
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, Bytes(2500));
            var progress = new List<long>();
            var completed = 0;
            // The lock guards the list in case progress is raised on another thread.
            _client.UploadProgressChanged += (s, e) => { lock (progress) progress.Add(e.BytesSent); };
            _client.UploadCompleted += (s, e) => completed++;

            var file = _client.Upload(path);

            Assert.Equal(Bytes(2500), new WebClient().DownloadData(file.ContentUrl));
            // 2500 bytes at 1000 per chunk: progress starts at 0, then reports 1000 and 2000 after
            // the full chunks and 2500 after the last chunk of 500 bytes.
            Assert.Equal(new long[] { 0, 1000, 2000, 2500 }, progress);
            Assert.Equal(1, completed);
            Assert.True(_client.IsFileComplete(file.Id));
            File.Delete(path);
        }
    
        [Fact]
        public void ResendsTheChunksThatCompleteReportsMissing()
        {
            // The server fails two chunk uploads. With two chunks per request, the 4500 bytes make
            // five chunks, and the stored content must still match in full.
            _cloud.Server.Storage.ChunkFailures = 2;
            _client.ChunksPerRequest = 2;

            var file = _client.Upload(new MemoryStream(Bytes(4500)), "clip.mp4");

            Assert.Equal(Bytes(4500), _cloud.Server.Storage.Find(file.Id).Content);
        }

        [Fact]
        public void FailsWhenEveryChunkUploadFails()
        {
            // Every chunk fails, so the upload throws and UploadCompleted is never raised.
            _cloud.Server.Storage.ChunkFailures = int.MaxValue;
            var completed = 0;
            _client.UploadCompleted += (s, e) => completed++;

            Assert.Throws<UploadFailedException>(() => _client.Upload(new MemoryStream(Bytes(2500)), "clip.mp4"));
            Assert.Equal(0, completed);
        }

        [Fact]
        public void CancellingWhileTheLastChunksUploadCancelsTheUpload()
        {
            var cancellation = new CancellationTokenSource();
            // Cancels at the progress report where all bytes are sent. The task must still end
            // cancelled rather than completed.
            _client.UploadProgressChanged += (s, e) => { if (e.BytesSent == e.TotalBytes) cancellation.Cancel(); };

            var upload = _client.UploadAsync(new MemoryStream(Bytes(2500)), "clip.mp4", cancellation.Token);

            Assert.Throws<AggregateException>(() => upload.Wait());
            Assert.True(upload.IsCanceled);
        }

        [Fact]
        public void CopiesDeletesAndCreatesFilesFromUrls()
        {
            var original = _client.Upload(new MemoryStream(Bytes(1500)), "clip.mp4");

            var copy = _client.CopyFileAsync(original.Id).Result;
            var fetched = _client.CreateFileFromUrl(original.ContentUrl);
            // Deleting the original leaves both the copy and the URL-created file readable.
            // Afterwards, asking for the original's content URI throws and deleting it a second
            // time fails.
            _client.DeleteFile(original.Id);

            Assert.Equal(Bytes(1500), new WebClient().DownloadData(_client.GetContentUriAsync(copy.Id).Result));
            Assert.True(_client.IsFileCompleteAsync(fetched.Id).Result);
            Assert.Equal(Bytes(1500), new WebClient().DownloadData(fetched.ContentUrl));
            Assert.Throws<InvalidCloudFileException>(() => _client.GetContentUri(original.Id));
            Assert.Throws<AggregateException>(() => _client.DeleteFileAsync(original.Id).Wait());
        }
    }
}
