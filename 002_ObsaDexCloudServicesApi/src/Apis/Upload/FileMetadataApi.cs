/*
 * Reads and writes file metadata on the v2 metadata service. Every call builds a JSON request,
 * executes it either synchronously or as a task, and passes the response to HandleErrorResponses
 * with the success code it expects before returning any data. One constructor builds an
 * unauthenticated client. The other keeps the token provider and attaches an OAuth authenticator,
 * and SetAsync refuses to run without that provider. Batch reads join ids with commas and unwrap
 * each result, turning null entries into null results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using ObsaDex.CloudServices.Sdk.Common;
using ObsaDex.CloudServices.Sdk.Common.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    /// <summary>
    /// Calls the File Metadata API
    /// </summary>
    public class FileMetadataApi : IFileMetadataApi
    {
        /// <summary>
        /// Null when the URL-only constructor is used; SetAsync checks it before building a
        /// request.
        /// </summary>
        private readonly IOauth2AccessTokenProvider _oauth2AccessTokenProvider;
        private readonly RestClient _restClient;
        private const string _restResource = "{id}/metadata";
        /// <summary>
        /// The number 422 cast to HttpStatusCode so it can serve as a constant case in the switch
        /// below.
        /// </summary>
        private const HttpStatusCode UnprocessableEntity = (HttpStatusCode)422;

        public FileMetadataApi(Uri metadataApiBaseUrl)
        {
            // The path is resolved relative to the base URL, so a base path without a trailing
            // slash has its last segment replaced by api/v2.
            _restClient = new RestClient(new Uri(metadataApiBaseUrl, "api/v2").AbsoluteUri);
        }

        public FileMetadataApi(IOauth2AccessTokenProvider oauth2AccessTokenProvider, Uri metadataApiBaseUrl)
        {
            _oauth2AccessTokenProvider = oauth2AccessTokenProvider;
            _restClient = new RestClient(new Uri(metadataApiBaseUrl, "api/v2").AbsoluteUri)
            {
                Authenticator = new ObsaDexOAuthAuthenticator(oauth2AccessTokenProvider)
            };
        }

        public MetadataResponse Get(string id)
        {
            // The id is the whole resource path under the v2 base.
            var request = new RestRequest(id, Method.GET) {RequestFormat = DataFormat.Json};
            request.AddHeader("Accept", "application/json");
            var response = _restClient.Execute<MetadataResponse>(request);
            HandleErrorResponses(response, HttpStatusCode.OK);

            return response.Data;
        }

        public List<MetadataResponse> Get(IEnumerable<string> ids)
        {
            var request = new RestRequest(Method.POST) {RequestFormat = DataFormat.Json};
            request.AddHeader("Accept", "application/json");
            // Ids go as one comma-joined value, so a, b and c become "a,b,c"; with POST, a
            // GetOrPost parameter is sent in the request body.
            request.AddParameter("ids", string.Join(",", ids), ParameterType.GetOrPost);
            var response = _restClient.Execute<List<MultipleMetadataResponse>>(request);
            HandleErrorResponses(response, HttpStatusCode.OK);

            // A null batch item becomes an empty wrapper whose Result is null, so the list keeps
            // one entry per returned item.
            return response.Data
                .Select(r => (r ?? new MultipleMetadataResponse()).Result)
                .ToList();
        }
        
        public Task<MetadataResponse> GetAsync(string id)
        {
            var request = new RestRequest(id, Method.GET) {RequestFormat = DataFormat.Json};
            request.AddHeader("Accept", "application/json");            
            var task = _restClient.ExecuteTaskAsync<MetadataResponse>(request);
            // The status check and data read run in the continuation after the response arrives,
            // not when GetAsync returns.
            return task.ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponses(response, HttpStatusCode.OK);
                return response.Data;                
            });
        }

        public Task<List<MetadataResponse>> GetAsync(IEnumerable<string> ids)
        {
            var request = new RestRequest(Method.GET) {RequestFormat = DataFormat.Json};
            request.AddHeader("Accept", "application/json");
            // This overload sends the same comma-joined ids as a query string on a GET.
            request.AddParameter("ids", string.Join(",", ids), ParameterType.QueryString);
            var task = _restClient.ExecuteTaskAsync<List<MultipleMetadataResponse>>(request);
            return task.ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponses(response, HttpStatusCode.OK);                
                return response.Data
                    .Select(r => (r ?? new MultipleMetadataResponse()).Result)
                    .ToList(); 
            });            
            
        }

        public void Set(string id, MetadataEntry metadata)
        {
            // Wraps the single entry in a list, so the body is always a JSON array.
            Set(id, new List<MetadataEntry> { metadata });
        }

        public void Set(string id, IEnumerable<MetadataEntry> metadata)
        {
            var request = new RestRequest(_restResource, Method.PUT) {RequestFormat = DataFormat.Json};
            request.AddHeader("Accept", "application/json");
            request.AddUrlSegment("id", id);
            // The whole entry collection is serialized as the body of a PUT to the id's metadata
            // resource.
            request.AddBody(metadata);
            var response = _restClient.Execute(request);
            HandleErrorResponses(response, HttpStatusCode.OK);
        }

        public Task SetAsync(string id, MetadataEntry metadata)
        {
            return SetAsync(id, new List<MetadataEntry> {metadata});
        }

        public Task SetAsync(string id, IEnumerable<MetadataEntry> metadata)
        {
            // Thrown synchronously, before any task exists, because this method is not async.
            if (_oauth2AccessTokenProvider == null)
            {
                throw new InvalidOperationException("Set calls to Metadata API requires an AccessTokenProvider.");
            }

            var request = new RestRequest(_restResource, Method.PUT) {RequestFormat = DataFormat.Json};
            request.AddHeader("Accept", "application/json");
            request.AddUrlSegment("id", id);
            request.AddBody(metadata);

            // Passes the stored provider to the call explicitly, whereas the synchronous Set
            // relies on the client's authenticator, if one was attached.
            Task<IRestResponse> task = _restClient.AuthenticateAndExecuteTaskAsync(request, _oauth2AccessTokenProvider);
            return task.ContinueAndPropagateExceptions(response =>
            {
                HandleErrorResponses(response, HttpStatusCode.OK);
                return response;
            });
        }

        public void UpdateFromXmp(string id, string xmpId)
        {
            var request = new RestRequest("{id}/xmp", Method.PUT) {RequestFormat = DataFormat.Json};
            request.AddHeader("Accept", "application/json");
            request.AddUrlSegment("id", id);
            request.AddBody(new { XmpFileId = xmpId });
            var response = _restClient.Execute(request);
            // Success here is 204 No Content, not 200.
            HandleErrorResponses(response, HttpStatusCode.NoContent);
        }
        
        private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
        {
            // The listed error statuses throw before the expected list is consulted, so a 404
            // throws IdNotFoundException even if it is passed as expected.
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                case UnprocessableEntity:
                    throw new RequestFormatException(response.ToErrorString());
                case HttpStatusCode.NotFound:
                    throw new IdNotFoundException(response.ToErrorString());
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.Forbidden:
                    throw new FileMetadataApiException(response.ToErrorString());
                default:
                    // Any other status passes only if it is one of the expected codes; for
                    // example, a 201 against an expected 200 throws.
                    if (!expected.Contains(response.StatusCode))
                    {
                        throw new FileMetadataApiException(response.ToErrorString());
                    }
                    return;
            }
        }
    }
}
