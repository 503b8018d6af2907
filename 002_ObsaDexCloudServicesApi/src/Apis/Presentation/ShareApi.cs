/*
 * Creates, updates, deletes and reads shares through the shares resource of the authenticated v1
 * API. Each method builds a JSON request with an Accept header and executes it on the RestClient
 * from BaseApi. It then compares the status with the one success code that operation accepts: 201
 * for create, 204 for update, and 200 for delete and get. Any other status throws that operation's
 * own exception carrying the response's error string. Create and get return the deserialized
 * ShareResponse.
 */
using System;
using System.Net;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Sdk.Common.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class ShareApi : BaseApi, IShareApi
    {
        public ShareApi(IOauth2AccessTokenProvider tokenProvider, ApiConfig config)
            : base(tokenProvider, config, "api/v1", needsAuth: true)
        {
        }

        public ShareResponse CreateShare(CreateShareRequest shareRequest)
        {
            var request = new RestRequest
            {
                Resource = "shares",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };
            request.AddHeader("Accept", "application/json");

            // The lower-case property names set the JSON field names sent for the new share's
            // file, title and privacy.
            request.AddBody(new
            {
                fileId = shareRequest.FileId,
                title = shareRequest.Title,
                privacy = shareRequest.Privacy
            });

            var response = RestClient.Execute<ShareResponse>(request);
            if (response.StatusCode != HttpStatusCode.Created)
            {
                throw new CreateShareException(response.ToErrorString());
            }

            return response.Data;
        }

        public void UpdateShare(string hash, UpdateShareRequest shareRequest)
        {
            // Both checks run before any request, so bad input fails locally with
            // ArgumentException.
            if (String.IsNullOrEmpty(hash))
            {
                throw new ArgumentException("hash cannot be empty");
            }

            // Input is valid when at least one of the two is set: FileId set with Privacy null
            // passes, while both null or empty throws.
            if (string.IsNullOrEmpty(shareRequest.FileId) && string.IsNullOrEmpty(shareRequest.Privacy))
            {
                throw new ArgumentException("FileId and Privacy can't both be empty");
            }

            var request = new RestRequest
            {
                Resource = "shares/{Hash}",
                Method = Method.PATCH,
                RequestFormat = DataFormat.Json
            };
            // Fills the {Hash} placeholder in the resource template, giving shares/ followed by
            // the hash.
            request.AddUrlSegment("Hash", hash);
            request.AddHeader("Accept", "application/json");
            
            request.AddBody(new
            {
                fileId = shareRequest.FileId,
                privacy = shareRequest.Privacy
            });

            var response = RestClient.Execute(request);
            // Only 204 No Content counts as success; a 200 would still throw.
            if (response.StatusCode != HttpStatusCode.NoContent)
            {
                throw new UpdateShareException(response.ToErrorString());
            }
        }

        public void DeleteShare(string hash)
        {
            var request = new RestRequest
            {
                Resource = "shares/{Hash}",
                Method = Method.DELETE,
                RequestFormat = DataFormat.Json
            };
            request.AddUrlSegment("Hash", hash);
            request.AddHeader("Accept", "application/json");

            var response = RestClient.Execute<ShareResponse>(request);
            // Success here is 200 OK, and the typed response's deserialized body is not returned.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new DeleteShareException(response.ToErrorString());
            }
        }

        public ShareResponse GetShare(string hash)
        {
            var request = new RestRequest
            {
                Resource = "shares/{Hash}",
                Method = Method.GET,
                RequestFormat = DataFormat.Json
            };
            request.AddUrlSegment("Hash", hash);
            request.AddHeader("Accept", "application/json");

            var response = RestClient.Execute<ShareResponse>(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new GetShareException(response.ToErrorString());
            }

            return response.Data;
        }
    }
}
