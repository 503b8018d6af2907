/*
 * Wraps the storage service's v4 file endpoints over RestSharp: creating a file record from a
 * name, a remote URL or an existing file, sending its data as chunks, completing it with a chunk
 * manifest, reading its metadata and deleting it. Blocking calls run through the shared
 * RestClient, whose authenticator adds a bearer token. Async calls go through
 * AuthenticateAndExecuteTaskAsync with the same token provider. Every response first passes
 * HandleErrorResponses, which turns status codes into exceptions, and any body is then read by
 * Deserialize or by RestSharp's typed result. Complete answers a 409 Conflict with
 * MissingChunksException listing the chunks the server reports.
 */
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using SystemWrapper.IO;
using ObsaDex.CloudServices.Api.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using ObsaDex.CloudServices.Sdk.Common;
using ObsaDex.CloudServices.Sdk.Common.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    internal class ObsaDexStorageApi : IObsaDexStorageApi
    {
        /// <summary>
        /// Appended to the host part of the base URL, so every resource below resolves under "/v4".
        /// </summary>
        private const string V4RelativePath = "/v4";

        private readonly string _storageApiBaseUrl;
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        private readonly RestClient _restClient;

        public ObsaDexStorageApi(IOauth2AccessTokenProvider oauth2AccessTokenProvider,
            string storageApiBaseUrl)
        {
            // Throws if the string is null or not an absolute URI, so a bad setting fails at
            // construction.
            var baseUrl = new Uri(storageApiBaseUrl);

            _storageApiBaseUrl = baseUrl.GetLeftPart(UriPartial.Authority);
            _accessTokenProvider = oauth2AccessTokenProvider;
            // The authenticator and the async helper both add the Authorization header only when
            // none is present, so the header is not duplicated.
            _restClient = new RestClient(_storageApiBaseUrl + V4RelativePath)
            {
                Authenticator = new ObsaDexOAuthAuthenticator(oauth2AccessTokenProvider),
            };
        }

        /// <summary>
        /// POSTs {"name": fileName} to "files" and accepts only 200. The file name is not checked
        /// here.
        /// </summary>
        public NewResult NewUpload(string fileName)
        {
            var request = new RestRequest
            {
                Resource = "files",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            request.AddBody(new {name = fileName});

            var response = _restClient.Execute(request);

            HandleErrorResponses(response, HttpStatusCode.OK);

            return Deserialize<NewResult>(response);
        }

        /// <summary>
        /// Uses the same endpoint as NewUpload; only the body property, remote_file_url, differs.
        /// </summary>
        public NewResult NewUploadFromUrl(string fileUrl)
        {
            var request = new RestRequest
            {
                Resource = "files",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            request.AddBody(new { remote_file_url = fileUrl });

            var response = _restClient.Execute(request);

            HandleErrorResponses(response, HttpStatusCode.OK);

            return Deserialize<NewResult>(response);
        }

        /// <summary>
        /// The error check and the parsing run in the continuation, so their exceptions come out of
        /// the returned task rather than from this call.
        /// </summary>
        public Task<NewResult> NewUploadFromUrlAsync(string fileUrl)
        {
            var request = new RestRequest
            {
                Resource = "files",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            request.AddBody(new { remote_file_url = fileUrl });

            var task = _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider);

            return task.ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponses(response, HttpStatusCode.OK);

                return Deserialize<NewResult>(response);
            });
        }

        /// <summary>
        /// Sends one chunk as a file part of a PUT to "files/{id}", with chunkIndex added as a
        /// GetOrPost parameter. Success is 204 NoContent.
        /// </summary>
        public void UploadFileChunk(string fileId, long chunkIndex, IStreamWrap stream, int sizeInBytes)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            var request = new RestRequest
            {
                Resource = "files/{FileId}",
                Method = Method.PUT,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("FileId", fileId);

            request.AddParameter("chunkIndex", chunkIndex, ParameterType.GetOrPost);

            // The stream is read until sizeInBytes bytes arrive or it ends, and only the bytes read
            // are written.
            Action<System.IO.Stream> writeAction = writeStream =>
            {
                // A new buffer of the chunk size is allocated each time RestSharp writes the body.
                var buffer = new byte[sizeInBytes];
                var total = 0;
                int read;
                while (total < sizeInBytes && (read = stream.Read(buffer, total, sizeInBytes - total)) > 0)
                {
                    total += read;
                }
                writeStream.Write(buffer, 0, total);
            };
            // The callback runs while Execute writes the request, so the stream must stay open and
            // positioned at the chunk start until Execute returns. sizeInBytes is passed as the
            // part's declared length.
            request.AddFile("chunkData", writeAction, "chunkData", sizeInBytes);

            var response = _restClient.Execute(request);

            HandleErrorResponses(response, HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Sends every chunk in one PUT, each as a part named "chunkData.&lt;Index&gt;"; index 3
        /// gives "chunkData.3". No chunkIndex parameter is sent, and an empty dictionary sends a
        /// PUT with no parts. Two keys with the same Index give parts with the same name.
        /// </summary>
        public void UploadFileChunkMultiple(string fileId, IDictionary<ChunkMetadata, IStreamWrap> chunks)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            var request = new RestRequest
            {
                Resource = "files/{FileId}",
                Method = Method.PUT,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("FileId", fileId);

            foreach (var chunk in chunks)
            {
                // The callbacks run later, during Execute, so each one captures its own copy of
                // the pair rather than the loop variable.
                var chunkCopy = chunk;
                var name = $"chunkData.{chunk.Key.Index}";                
                
                request.AddFile(name, writeStream =>
                {
                                      // Reads up to this chunk's SizeInBytes from its own stream,
                                      // with the same loop as the single-chunk upload.
                                      var sizeInBytes = chunkCopy.Key.SizeInBytes;
                                      var buffer = new byte[sizeInBytes];
                                      var total = 0;
                                      int read;
                                      while (total < sizeInBytes && (read = chunkCopy.Value.Read(buffer, total, sizeInBytes - total)) > 0)
                                      {
                                          total += read;
                                      }
                                      writeStream.Write(buffer, 0, total);
                                  }, name, chunk.Key.SizeInBytes);
            }

            var response = _restClient.Execute(request);

            HandleErrorResponses(response, HttpStatusCode.NoContent);
        }


        /// <summary>
        /// A GET on "files/{id}" that accepts only 200 and parses the body into FileMetadata.
        /// </summary>
        public FileMetadata GetFileMetadata(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            var request = new RestRequest
            {
                Resource = "files/{FileId}",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("FileId", fileId);

            var response = _restClient.Execute(request);

            HandleErrorResponses(response, HttpStatusCode.OK);

            return Deserialize<FileMetadata>(response);
        }

        /// <summary>
        /// An empty id throws at once, before any task exists, instead of through the returned
        /// task.
        /// </summary>
        public Task<FileMetadata> GetFileMetadataAsync(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            var request = new RestRequest
            {
                Resource = "files/{FileId}",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("FileId", fileId);

            // The typed overload lets RestSharp fill response.Data, so a parse failure is not
            // turned into StorageApiException as it is in Deserialize.
            var task = _restClient.AuthenticateAndExecuteTaskAsync<FileMetadata>(request, _accessTokenProvider);

            return task.ContinueAndPropagateExceptions(response =>
                                                       {
                                                           HandleErrorResponses(response, HttpStatusCode.OK);
                                                           return response.Data;
                                                       });
        }

        /// <summary>
        /// POSTs a manifest of the chunks the caller sent. Each entry maps Index to chunk_index and
        /// SizeInBytes to chunk_size_in_bytes; for example, chunk 0 of 1048576 bytes becomes
        /// {"chunk_index":0,"chunk_size_in_bytes":1048576}. A null list throws from Select before
        /// any request is made.
        /// </summary>
        public void Complete(string fileId, List<ChunkMetadata> expectedChunks)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            var request = new RestRequest
            {
                Resource = "files/{FileId}/complete",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("FileId", fileId);

            var chunks = expectedChunks.Select(c => new
                                                    {
                                                        chunk_index = c.Index,
                                                        chunk_size_in_bytes = c.SizeInBytes
                                                    }).ToList();

            request.AddBody(new {manifest = chunks});

            var response = _restClient.Execute(request);

            // 409 is not among the fixed mappings in HandleErrorResponses, so listing it here lets
            // it through to the branch below. 201 means the file is complete, and the method
            // returns normally.
            HandleErrorResponses(response, HttpStatusCode.Conflict, HttpStatusCode.Created);

            if (response.StatusCode == HttpStatusCode.Conflict)
            {
                var model = Deserialize<MissingChunksResponse>(response);
                // The server's list of missing chunks goes into the exception so the caller can
                // re-send just those chunks and call Complete again.
                throw new MissingChunksException(model.MissingChunks);
            }
        }

        /// <summary>
        /// POSTs {"source_id": existingFileId} to "files" and parses the new file record from a 200
        /// response.
        /// </summary>
        public NewResult CopyFile(string existingFileId)
        {
            if (string.IsNullOrWhiteSpace(existingFileId))
            {
                throw new ArgumentException("existingFileId cannot be null or whitespace.", "existingFileId");
            }

            var request = new RestRequest
            {
                Resource = "files",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            request.AddBody(new { source_id = existingFileId });

            var response = _restClient.Execute(request);

            HandleErrorResponses(response, HttpStatusCode.OK);

            return Deserialize<NewResult>(response);
        }

        public Task<NewResult> CopyFileAsync(string existingFileId)
        {
            if (string.IsNullOrWhiteSpace(existingFileId))
            {
                throw new ArgumentException("existingFileId cannot be null or whitespace.", "existingFileId");
            }

            var request = new RestRequest
            {
                Resource = "files",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            request.AddBody(new { source_id = existingFileId });

            // As with GetFileMetadataAsync, the body is read by RestSharp's typed result rather
            // than by Deserialize.
            var task = _restClient.AuthenticateAndExecuteTaskAsync<NewResult>(request, _accessTokenProvider);

            return task.ContinueAndPropagateExceptions(response =>
                                                       {
                                                           HandleErrorResponses(response, HttpStatusCode.OK);
                                                           return response.Data;
                                                       });
        }

        /// <summary>
        /// Only 202 Accepted counts as success; a 200 or 204 throws StorageApiException.
        /// </summary>
        public void DeleteFile(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            var request = new RestRequest
            {
                Resource = "files/{FileId}",
                Method = Method.DELETE,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("FileId", fileId);

            var response = _restClient.Execute(request);

            HandleErrorResponses(response, HttpStatusCode.Accepted);
        }

        /// <summary>
        /// The continuation's true result is not used; callers only await completion or fault.
        /// </summary>
        public Task DeleteFileAsync(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new ArgumentException("FileId cannot be null or whitespace.", "fileId");
            }

            var request = new RestRequest
            {
                Resource = "files/{FileId}",
                Method = Method.DELETE,
                RequestFormat = DataFormat.Json
            };

            request.AddUrlSegment("FileId", fileId);

            var task = _restClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider);

            return task.ContinueAndPropagateExceptions(response =>
                                                       {
                                                           HandleErrorResponses(response, HttpStatusCode.Accepted);
                                                           return true;
                                                       });
        }

        #region Private Methods

        /// <summary>
        /// Fixed mappings are checked before the expected list, so they apply to every call. 401
        /// gives UnauthorizedException, 422 RequestFormatException, 404 InvalidCloudFileException,
        /// and 400 or 403 StorageApiException. Any other status not in expected also gives
        /// StorageApiException; for example, a 409 passes for Complete but throws for NewUpload.
        /// </summary>
        private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                // Same value as WebDAVStatusCodes.UnprocessableEntity.
                case (HttpStatusCode)422:
                    throw new RequestFormatException(response.ToErrorString());
                case HttpStatusCode.NotFound:
                    throw new InvalidCloudFileException(response.ToErrorString());
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.Forbidden:
                    throw new StorageApiException(response.ToErrorString());
            }

            if (!expected.Contains(response.StatusCode))
            {
                throw new StorageApiException(response.ToErrorString());
            }
        }

        /// <summary>
        /// Parses the raw Content with Newtonsoft.Json. Malformed JSON becomes StorageApiException,
        /// whose message carries the raw body.
        /// </summary>
        private static T Deserialize<T>(IRestResponse response) where T : new()
        {
            using (var ms = new System.IO.StringReader(response.Content))
            {
                try
                {
                    var deserialized = new Newtonsoft.Json.JsonSerializer().Deserialize<T>(new Newtonsoft.Json.JsonTextReader(ms));

                    return deserialized;
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    throw new StorageApiException(
                        string.Format("Could not parse json response. Response received: {0}", response.Content), ex);
                }
            }
        }

        #endregion
    }
}
