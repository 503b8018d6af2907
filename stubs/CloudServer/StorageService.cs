// Part of the stand-in for the cloud services: the storage service under /v4/files. A new file
// takes chunks (one "chunkData" part with "chunkIndex", or "chunkData.N" parts), and completing it
// checks the chunks against the manifest sent: missing or wrong-sized ones are named in a 409,
// else the chunks are joined into the file's content, served at /v4/files/{id}/content.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class StorageService
    {
        private readonly CloudServer _server;
        private readonly Dictionary<string, StoredFile> _files = new Dictionary<string, StoredFile>();

        public StorageService(CloudServer server)
        {
            _server = server;
        }

        public class StoredFile
        {
            public string Id;
            public string Name;
            public string OwnerId;
            public Dictionary<int, byte[]> Chunks = new Dictionary<int, byte[]>();
            public byte[] Content;
            public DateTime Created = DateTime.UtcNow;
            public long Views;
        }

        /// <summary>
        /// How many chunk uploads from now on are refused with a 500, as an overloaded service
        /// would.
        /// </summary>
        public int ChunkFailures { get; set; }

        public StoredFile Find(string fileId)
        {
            StoredFile file;
            lock (_files) return fileId != null && _files.TryGetValue(fileId, out file) ? file : null;
        }

        public string ContentUri(string fileId)
        {
            return _server.BaseUrl + "v4/files/" + fileId + "/content";
        }

        public bool Handle(Exchange x)
        {
            if (x.Segments.Length < 2 || x.Segments[0] != "v4" || x.Segments[1] != "files")
            {
                return false;
            }
            if (x.Is("GET", 4) && x.Segments[3] == "content")
            {
                var stored = Find(x.Segments[2]);
                if (stored == null || stored.Content == null)
                {
                    x.Error(404, "No such complete file.");
                    return true;
                }
                lock (_files) stored.Views++;
                x.ReplyBytes(200, "application/octet-stream", stored.Content);
                return true;
            }
            var grant = _server.Authorize(x);
            if (grant == null)
            {
                return true;
            }
            if (x.Is("POST", 2))
            {
                Create(x, grant);
                return true;
            }
            var file = Find(x.Segments[2]);
            if (file == null)
            {
                x.Error(404, "No such file: " + x.Segments[2]);
                return true;
            }
            if (x.Is("PUT", 3))
            {
                PutChunks(x, file);
            }
            else if (x.Is("GET", 3))
            {
                lock (_files)
                {
                    x.Reply(200, new
                    {
                        fileName = file.Name,
                        fileId = file.Id,
                        isComplete = file.Content != null,
                        contentUri = ContentUri(file.Id),
                        uploadedChunks = file.Chunks.OrderBy(c => c.Key).Select(c => new { index = c.Key, sizeInBytes = c.Value.Length })
                    });
                }
            }
            else if (x.Is("POST", 4) && x.Segments[3] == "complete")
            {
                Complete(x, file);
            }
            else if (x.Is("DELETE", 3))
            {
                lock (_files) _files.Remove(file.Id);
                x.Reply(202, null);
            }
            else
            {
                x.Error(405, "Not allowed.");
            }
            return true;
        }

        private void Create(Exchange x, TokenService.Grant grant)
        {
            var body = x.Json as JObject;
            var file = new StoredFile { Id = TokenService.NewId(), OwnerId = grant.User == null ? grant.ClientId : grant.User.ObsaDexId };
            if (body == null)
            {
                x.Error(422, "A JSON body is needed.");
                return;
            }
            if (body["name"] != null)
            {
                file.Name = (string)body["name"];
            }
            else if (body["source_id"] != null)
            {
                var source = Find((string)body["source_id"]);
                if (source == null || source.Content == null)
                {
                    x.Error(404, "No such complete file to copy.");
                    return;
                }
                file.Name = source.Name;
                file.Content = (byte[])source.Content.Clone();
            }
            else if (body["remote_file_url"] != null)
            {
                var url = (string)body["remote_file_url"];
                try
                {
                    using (var web = new WebClient())
                    {
                        file.Content = web.DownloadData(url);
                    }
                }
                catch (WebException ex)
                {
                    x.Error(400, "Could not fetch " + url + ": " + ex.Message);
                    return;
                }
                file.Name = new Uri(url).Segments.Last();
            }
            else
            {
                x.Error(422, "One of name, source_id or remote_file_url is needed.");
                return;
            }
            lock (_files) _files[file.Id] = file;
            x.Reply(200, new { fileId = file.Id, fileUri = ContentUri(file.Id) });
        }

        private void PutChunks(Exchange x, StoredFile file)
        {
            lock (_files)
            {
                if (ChunkFailures > 0)
                {
                    ChunkFailures--;
                    x.Error(500, "The chunk could not be stored.");
                    return;
                }
            }
            var chunks = new Dictionary<int, byte[]>();
            int index;
            foreach (var part in x.Files)
            {
                if (part.Key == "chunkData" && int.TryParse(x.Param("chunkIndex"), out index))
                {
                    chunks[index] = part.Value;
                }
                else if (part.Key.StartsWith("chunkData.", StringComparison.Ordinal) && int.TryParse(part.Key.Substring(10), out index))
                {
                    chunks[index] = part.Value;
                }
            }
            if (chunks.Count == 0)
            {
                x.Error(422, "No chunk was sent.");
                return;
            }
            lock (_files)
            {
                foreach (var chunk in chunks)
                {
                    file.Chunks[chunk.Key] = chunk.Value;
                }
            }
            x.Reply(204, null);
        }

        private void Complete(Exchange x, StoredFile file)
        {
            var body = x.Json as JObject;
            var manifest = body == null ? null : body["manifest"] as JArray;
            if (manifest == null)
            {
                x.Error(422, "A manifest is needed.");
                return;
            }
            lock (_files)
            {
                var expected = manifest.Select(m => new { index = (int)m["chunk_index"], sizeInBytes = (int)m["chunk_size_in_bytes"] }).OrderBy(m => m.index).ToList();
                var missing = expected.Where(m => !file.Chunks.ContainsKey(m.index) || file.Chunks[m.index].Length != m.sizeInBytes).ToList();
                if (missing.Count > 0)
                {
                    x.Reply(409, new { missingChunks = missing });
                    return;
                }
                file.Content = expected.SelectMany(m => file.Chunks[m.index]).ToArray();
            }
            x.Reply(201, new { fileId = file.Id, fileUri = ContentUri(file.Id) });
        }
    }
}
