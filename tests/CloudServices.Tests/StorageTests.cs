using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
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
            return Enumerable.Range(0, count).Select(i => (byte)(i * 7)).ToArray();
        }

        [Fact]
        public void UploadsAFileInChunksAndReportsProgress()
        {
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, Bytes(2500));
            var progress = new List<long>();
            var completed = 0;
            _client.UploadProgressChanged += (s, e) => { lock (progress) progress.Add(e.BytesSent); };
            _client.UploadCompleted += (s, e) => completed++;

            var file = _client.Upload(path);

            Assert.Equal(Bytes(2500), new WebClient().DownloadData(file.ContentUrl));
            Assert.Equal(new long[] { 0, 1000, 2000, 2500 }, progress);
            Assert.Equal(1, completed);
            Assert.True(_client.IsFileComplete(file.Id));
            File.Delete(path);
        }
    }
}
