/*
 * Wraps the Library endpoints of the cloud service: listing a user's destinations, publishing
 * files to them, listing and reading publishes, polling jobs and deleting destinations. Each
 * operation has a synchronous form built on RestClient.Execute and an asynchronous form that sends
 * through AuthenticateAndExecuteTaskAsync with the access token provider and runs the same checks
 * in a continuation. Every method validates its arguments first, then builds a RestRequest with
 * URL segments and optional query parameters. It then checks the response in a fixed order:
 * resource-specific 404 handling, then HandleErrorResponses for the expected status codes, then
 * VerifyDeserializationSuccess for a missing body. Wire models for destinations and publish
 * listings are converted into public types, with unknown enum strings mapped to fallback values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.Apis.Library.Ramone;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using ObsaDex.CloudServices.Sdk.Common;
using ObsaDex.CloudServices.Sdk.Common.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
    /// <summary>
    /// {"DisplayName" : "Library API", "Description" : "The Library API provides information about destinations and supports publishing assets to destinations.", "OAuthScopes" : ["solvofen.library.apiaccess"], "OnlineDocsUrl" : "http://#", "ApiParameters" : []}
    /// </summary>
    public class LibraryApi : BaseApi, ILibraryApi
    {
        /// <summary>
        /// Key under which the href of an update_auth link is stored in
        /// UpdateAuthCredentialsException.Data; callers read the URI back with this key.
        /// </summary>
        public static readonly string UpdateAuthenticationUriKey = "UpdateAuthenticationUri";
        /// <summary>
        /// Key under which HandleErrorResponses stores the unexpected HttpStatusCode in
        /// LibraryApiException.Data; only the default branch sets it, so 401 and 409 failures carry
        /// no status under this key.
        /// </summary>
        public static readonly string ResponseHttpStatusCodeKey = "ResponseHttpStatusCode";

        public LibraryApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
            : base(accessTokenProvider, config, "/api/v1", true)
        {
            // Defaults to 1, so every destinations query sends assetScaleFactor=1 unless a caller
            // changes the property.
            AssetScaleFactor = 1;
        }

        /// <summary>
        /// Sent as the assetScaleFactor query parameter on both destination queries; being unsigned
        /// it can't be negative, though 0 is accepted and sent unchanged.
        /// </summary>
        public uint AssetScaleFactor { get; set; }

        public List<Destination> GetUserDestinations()
        {
            // An empty action array means no actions filter, because the overload below only adds
            // the actions parameter when the array has elements.
            return GetUserDestinations(Enumerable.Empty<DestinationAction>().ToArray());
        }

        /// <summary>
        /// Asks the server to filter destinations by the required actions; with Share and Publish
        /// the query carries actions=share,publish.
        /// </summary>
        public List<Destination> GetUserDestinations(params DestinationAction[] requiredSupportedActions)
        {
            var request = new RestRequest {Resource = "destinations", Method = Method.GET, RequestFormat = DataFormat.Json};
            request.AddParameter("assetScaleFactor", AssetScaleFactor);
            if (requiredSupportedActions.Length > 0)
            {
                // Serialization throws ArgumentOutOfRangeException for any action not in the
                // switch, such as NotSet, before the request is sent.
                request.AddParameter("actions", SerializeActionsToCommaSeparatedList(requiredSupportedActions));
            }
            var response = RestClient.Execute<List<DestinationResponseModel>>(request);
            // Order matters: HandleErrorResponses turns every status other than 200 into an
            // exception, so the deserialization check that follows only runs on a 200.
            HandleErrorResponses(response, HttpStatusCode.OK);
            VerifyDeserializationSuccess(response, HttpStatusCode.OK);
            // Each wire model is mapped through ConvertResponseToDestination, which parses the
            // action strings into DestinationAction values.
            return response.Data
                           .Select(ConvertResponseToDestination)
                           .ToList();
        }

        public Task<List<Destination>> GetUserDestinationsAsync()
        {
            // Same empty-filter shortcut as the synchronous overload.
            return GetUserDestinationsAsync(Enumerable.Empty<DestinationAction>().ToArray());
        }

        /// <summary>
        /// Action serialization runs here on the calling thread, so an unserializable action throws
        /// before any Task is returned.
        /// </summary>
        public Task<List<Destination>> GetUserDestinationsAsync(params DestinationAction[] requiredSupportedActions)
        {
            var request = new RestRequest { Resource = "destinations", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddParameter("assetScaleFactor", AssetScaleFactor);
            if (requiredSupportedActions.Length > 0)
            {
                request.AddParameter("actions", SerializeActionsToCommaSeparatedList(requiredSupportedActions));
            }
            // The continuation applies the same status and body checks and the same mapping as the
            // synchronous method.
            return RestClient.AuthenticateAndExecuteTaskAsync<List<DestinationResponseModel>>(request, _accessTokenProvider)
                             .ContinueAndPropagateExceptions(response =>
                             {
                                 HandleErrorResponses(response, HttpStatusCode.OK);
                                 VerifyDeserializationSuccess(response, HttpStatusCode.OK);
                                 return response.Data
                                                .Select(ConvertResponseToDestination)
                                                .ToList();
                             });
        }

        /// <summary>
        /// Maps each action to its lowercase wire name and joins the names with commas, keeping
        /// input order and duplicates; an empty sequence yields an empty string, though the callers
        /// never pass one.
        /// </summary>
        private static string SerializeActionsToCommaSeparatedList(IEnumerable<DestinationAction> actions)
        {
            return string.Join(",", actions.Select(a =>
            {
                switch (a)
                {
                    case DestinationAction.Share:
                        return "share";
                    case DestinationAction.List:
                        return "list";
                    case DestinationAction.Publish:
                        return "publish";
                    case DestinationAction.Stream:
                        return "stream";
                    case DestinationAction.IsRelay:
                        return "isRelay";
                    default:
                        // Reached for NotSet or any undefined numeric value cast to
                        // DestinationAction; the exception surfaces while string.Join enumerates
                        // the Select.
                        throw new ArgumentOutOfRangeException("actions", string.Format("The destination action {0} was out of range and cannot be serialized", a));
                }
            }));
        }

        /// <summary>
        /// Copies the wire fields one to one; only ValidActions is transformed.
        /// </summary>
        private static Destination ConvertResponseToDestination(DestinationResponseModel responseModel)
        {
            return new Destination
            {
                Description = responseModel.Description,
                AccountName = responseModel.AccountName,
                DestinationId = responseModel.DestinationId,
                Logo = responseModel.Logo,
                LogoScaleFactor = responseModel.LogoScaleFactor,
                BannerLogo = responseModel.BannerLogo,
                BannerLogoScaleFactor = responseModel.BannerLogoScaleFactor,
                Name = responseModel.Name,
                ValidActions = responseModel.ValidActions.Select(action =>
                {
                    DestinationAction parsedAction;
                    // Parsing ignores case, so "isRelay", "ISRELAY" and "IsRelay" all give
                    // IsRelay; a string that names no member, such as "archive", becomes NotSet
                    // instead of failing the whole call.
                    return Enum.TryParse(action, true, out parsedAction) ? parsedAction : DestinationAction.NotSet;
                }).ToList(),
                Attributes = responseModel.Attributes
            };
        }

        /// <summary>
        /// Posts the whole PutFileRequest as JSON to publishes; the server may answer 202 or 200,
        /// and both count as success.
        /// </summary>
        public PutFileResponse PutFileInDestination(PutFileRequest request)
        {
            // At least one publish request is required; a null PublishRequests list throws
            // NullReferenceException here rather than ArgumentException.
            if (request.PublishRequests.Count < 1)
            {
                throw new ArgumentException("The destinations list cannot be empty", "request");
            }
           

            // Any entry with a null, empty or whitespace ObsaDexFileId rejects the whole request,
            // so nothing is sent for a partly valid batch.
            if (request.PublishRequests.Any(d => string.IsNullOrWhiteSpace(d.ObsaDexFileId)))
            {
                throw new ArgumentException("The file id cannot be null or empty", "request");
            }

            var putFileRequest = new RestRequest { Resource = "publishes", Method = Method.POST, RequestFormat = DataFormat.Json };
            putFileRequest.AddBody(request);

            var response = RestClient.Execute<PutFileResponse>(putFileRequest);
            HandleErrorResponses(response, HttpStatusCode.Accepted, HttpStatusCode.OK);
            // Only a 202 with a null body raises DeserializationFailureException; a 200 with a
            // null body is returned as null.
            VerifyDeserializationSuccess(response, HttpStatusCode.Accepted);
            return response.Data;
        }

        public Task<PutFileResponse> PutFileInDestinationAsync(PutFileRequest request)
        {
            // Argument checks run synchronously, so an invalid request throws at the call rather
            // than through the returned Task.
            if (request.PublishRequests.Count < 1)
            {
                throw new ArgumentException("The destinations list cannot be empty", "request");
            }
            

            if (request.PublishRequests.Any(d => string.IsNullOrWhiteSpace(d.ObsaDexFileId)))
            {
                throw new ArgumentException("The file id cannot be null or empty", "request");
            }

            var putFileRequest = new RestRequest { Resource = "publishes", Method = Method.POST, RequestFormat = DataFormat.Json };
            putFileRequest.AddBody(request);

            // Authenticated send, followed by the same 202/200 acceptance and the same 202-only
            // body check as the synchronous form.
            return RestClient.AuthenticateAndExecuteTaskAsync<PutFileResponse>(putFileRequest, _accessTokenProvider)
                             .ContinueAndPropagateExceptions(response =>
                             {
                                 HandleErrorResponses(response, HttpStatusCode.Accepted, HttpStatusCode.OK);
                                 VerifyDeserializationSuccess(response, HttpStatusCode.Accepted);
                                 return response.Data;
                             });
        }

        /// <summary>
        /// Lists publishes with default pagination; a null folder means no folder parameter is
        /// sent.
        /// </summary>
        public PublishListing ListPublishes(string destinationId)
        {
            return ListPublishes(destinationId, null, LibraryApiPaginationOption.Default());
        }

        public PublishListing ListPublishes(string destinationId, LibraryApiPaginationOption pagination)
        {
            return ListPublishes(destinationId, null, pagination);
        }

        public PublishListing ListPublishes(string destinationId, string folder)
        {
            return ListPublishes(destinationId, folder, LibraryApiPaginationOption.Default());
        }

        /// <summary>
        /// All other ListPublishes overloads end here. Folder, startIndex and take are added as
        /// query parameters only when present, so omitted values are left to the server.
        /// </summary>
        public PublishListing ListPublishes(string destinationId, string folder, LibraryApiPaginationOption pagination)
        {
            if (string.IsNullOrWhiteSpace(destinationId))
            {
                throw new ArgumentException("The destination id cannot be null or empty", "destinationId");
            }

            var request = new RestRequest {Resource = "destinations/{destinationId}", Method = Method.GET, RequestFormat = DataFormat.Json};
            // The id fills the {destinationId} placeholder of the resource path.
            request.AddUrlSegment("destinationId", destinationId);

            // A whitespace-only folder is treated like null and not sent.
            if (!string.IsNullOrWhiteSpace(folder))
            {
                request.AddParameter("folder", folder);
            }

            // Pagination must not be null; the option object itself decides whether a start index
            // or take value is present.
            if (pagination.HasStartIndex())
            {
                request.AddParameter("startIndex", pagination.StartIndex);
            }

            if (pagination.HasTakeValue())
            {
                request.AddParameter("take", pagination.Take);
            }

            var response = RestClient.Execute<PublishListingResponseModel>(request);

            // Checked before HandleErrorResponses, because 404 is not an expected code and would
            // otherwise surface as a generic LibraryApiException instead of
            // DestinationDoesNotExistException.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                throw new DestinationDoesNotExistException(string.Format("Destination with id {0} does not exist", destinationId));
            }
            HandleErrorResponses(response, HttpStatusCode.OK);
            VerifyDeserializationSuccess(response, HttpStatusCode.OK);
            // Conversion reads response.Data, which the previous check guarantees is non-null on a
            // 200.
            return ConvertPublishListingResponseModelToPublishListing(response);
        }

        /// <summary>
        /// Builds the listing from the wire model and carries NextPageStartIndex through for
        /// requesting the following page; action strings are parsed as in
        /// ConvertResponseToDestination.
        /// </summary>
        private PublishListing ConvertPublishListingResponseModelToPublishListing(IRestResponse<PublishListingResponseModel> response)
        {
            return new PublishListing
            {
                NextPageStartIndex = response.Data.NextPageStartIndex,
                Publishes = response.Data.Publishes.Select(ConvertResponseToPublishSummary).ToList(),
                AccountName = response.Data.AccountName,
                Description = response.Data.Description,
                DestinationId = response.Data.DestinationId,
                Logo = response.Data.Logo,
                Name = response.Data.Name,
                ValidActions = response.Data.ValidActions.Select(action =>
                {
                    DestinationAction parsedAction;
                    // Unknown action names fall back to NotSet, matching the destination mapping.
                    return Enum.TryParse(action, true, out parsedAction) ? parsedAction : DestinationAction.NotSet;
                }).ToList()
            };
        }

        private PublishSummary ConvertResponseToPublishSummary(PublishSummaryResponseModel summary)
        {
            PublishType parsedPublishType;
            // Case-insensitive parse; a publish type the enum doesn't name is reported as File
            // rather than failing the listing.
            var publishType = Enum.TryParse(summary.PublishType, true, out parsedPublishType) ? parsedPublishType : PublishType.File;

            return new PublishSummary
            {
                PublishId = summary.PublishId,
                PublishType = publishType,
                ThumbnailUrl = summary.ThumbnailUrl,
                Title = summary.Title,
                FileName = summary.FileName
            };
        }
        
        /// <summary>
        /// The async overloads mirror the synchronous ones and all funnel into the four-argument
        /// form.
        /// </summary>
        public Task<PublishListing> ListPublishesAsync(string destinationId)
        {
            return ListPublishesAsync(destinationId, null, LibraryApiPaginationOption.Default());
        }

        public Task<PublishListing> ListPublishesAsync(string destinationId, LibraryApiPaginationOption pagination)
        {
            return ListPublishesAsync(destinationId, null, pagination);
        }

        public Task<PublishListing> ListPublishesAsync(string destinationId, string folder)
        {
            return ListPublishesAsync(destinationId, folder, LibraryApiPaginationOption.Default());
        }

        /// <summary>
        /// Validation happens before the Task is created; the 404 mapping, status check and
        /// conversion run in the continuation in the same order as in the synchronous method.
        /// </summary>
        public Task<PublishListing> ListPublishesAsync(string destinationId, string folder, LibraryApiPaginationOption pagination)
        {
            if (string.IsNullOrWhiteSpace(destinationId))
            {
                throw new ArgumentException("The destination id cannot be null or empty", "destinationId");
            }

            var request = new RestRequest { Resource = "destinations/{destinationId}", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddUrlSegment("destinationId", destinationId);

            if (!string.IsNullOrWhiteSpace(folder))
            {
                request.AddParameter("folder", folder);
            }

            if (pagination.HasStartIndex())
            {
                request.AddParameter("startIndex", pagination.StartIndex);
            }

            if (pagination.HasTakeValue())
            {
                request.AddParameter("take", pagination.Take);
            }
            
            return RestClient.AuthenticateAndExecuteTaskAsync<PublishListingResponseModel>(request, _accessTokenProvider)
                             .ContinueAndPropagateExceptions(response =>
                             {
                                 // Must precede HandleErrorResponses for the same reason as in the
                                 // synchronous listing.
                                 if (response.StatusCode == HttpStatusCode.NotFound)
                                 {
                                     throw new DestinationDoesNotExistException(string.Format("Destination with id {0} does not exist", destinationId));
                                 }

                                 HandleErrorResponses(response, HttpStatusCode.OK);
                                 VerifyDeserializationSuccess(response, HttpStatusCode.OK);

                                 return ConvertPublishListingResponseModelToPublishListing(response);
                             });
        }

        /// <summary>
        /// Returns the deserialized PublishDetail directly with no mapping step; both ids are
        /// required and fill the two URL placeholders.
        /// </summary>
        public PublishDetail GetPublish(string destinationId, string publishId)
        {
            if (string.IsNullOrWhiteSpace(destinationId))
            {
                throw new ArgumentException("The destination id cannot be null or empty", "destinationId");
            }

            if (string.IsNullOrWhiteSpace(publishId))
            {
                throw new ArgumentException("The publish id cannot be null or empty", "publishId");
            }
            
            var request = new RestRequest { Resource = "destinations/{destinationId}/publishes/{publishId}", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddUrlSegment("destinationId", destinationId);
            request.AddUrlSegment("publishId", publishId);
            
            var response = RestClient.Execute<PublishDetail>(request);

            // A 404 becomes PublishDoesNotExistException naming both ids; it is checked first
            // because HandleErrorResponses would otherwise report it as a generic
            // LibraryApiException.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                throw new PublishDoesNotExistException(string.Format("Publish with id {0} at destination with id {1} does not exist", publishId, destinationId));
            }

            HandleErrorResponses(response, HttpStatusCode.OK);
            VerifyDeserializationSuccess(response, HttpStatusCode.OK);
            return response.Data;
        }

        /// <summary>
        /// Throws ArgumentException synchronously for a blank id; the returned Task carries every
        /// failure reported by the server.
        /// </summary>
        public Task<PublishDetail> GetPublishAsync(string destinationId, string publishId)
        {
            if (string.IsNullOrWhiteSpace(destinationId))
            {
                throw new ArgumentException("The destination id cannot be null or empty", "destinationId");
            }

            if (string.IsNullOrWhiteSpace(publishId))
            {
                throw new ArgumentException("The publish id cannot be null or empty", "publishId");
            }

            var request = new RestRequest { Resource = "destinations/{destinationId}/publishes/{publishId}", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddUrlSegment("destinationId", destinationId);
            request.AddUrlSegment("publishId", publishId);

            return RestClient.AuthenticateAndExecuteTaskAsync<PublishDetail>(request, _accessTokenProvider)
                             .ContinueAndPropagateExceptions(response =>
                             {
                                 if (response.StatusCode == HttpStatusCode.NotFound)
                                 {
                                     throw new PublishDoesNotExistException(string.Format("Publish with id {0} at destination with id {1} does not exist", publishId, destinationId));
                                 }

                                 HandleErrorResponses(response, HttpStatusCode.OK);
                                 VerifyDeserializationSuccess(response, HttpStatusCode.OK);

                                 return response.Data;
                             });
        }

        /// <summary>
        /// Fetches a job and returns the deserialized Job unchanged; a 404 maps to
        /// JobDoesNotExistException ahead of the generic status check.
        /// </summary>
        public Job GetJob(string jobId)
        {
            if (string.IsNullOrWhiteSpace(jobId))
            {
                throw new ArgumentException("The job id cannot be null or empty", "jobId");
            }

            var request = new RestRequest {Resource = "jobs/{jobId}", Method = Method.GET, RequestFormat = DataFormat.Json};
            request.AddUrlSegment("jobId", jobId);

            var response = RestClient.Execute<Job>(request);

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                throw new JobDoesNotExistException(string.Format("Job with id {0} does not exist", jobId));
            }

            HandleErrorResponses(response, HttpStatusCode.OK);
            VerifyDeserializationSuccess(response, HttpStatusCode.OK);
            return response.Data;
        }

        /// <summary>
        /// Same checks as GetJob, run in the continuation after the authenticated send.
        /// </summary>
        public Task<Job> GetJobAsync(string jobId)
        {
            if (string.IsNullOrWhiteSpace(jobId))
            {
                throw new ArgumentException("The job id cannot be null or empty", "jobId");
            }

            var request = new RestRequest { Resource = "jobs/{jobId}", Method = Method.GET, RequestFormat = DataFormat.Json };
            request.AddUrlSegment("jobId", jobId);

            return RestClient.AuthenticateAndExecuteTaskAsync<Job>(request, _accessTokenProvider)
                             .ContinueAndPropagateExceptions(response =>
                             {
                                 if (response.StatusCode == HttpStatusCode.NotFound)
                                 {
                                     throw new JobDoesNotExistException(string.Format("Job with id {0} does not exist", jobId));
                                 }

                                 HandleErrorResponses(response, HttpStatusCode.OK);
                                 VerifyDeserializationSuccess(response, HttpStatusCode.OK);
                                 return response.Data;
                             });
        }

        /// <summary>
        /// Deletes a destination. Success is a 204 with no body, so no deserialization check
        /// applies; the method returns true or throws, never false.
        /// </summary>
        public bool RemoveDestination(string destinationId)
        {
            if (string.IsNullOrWhiteSpace(destinationId))
            {
                throw new ArgumentException("The destination id cannot be null or empty", "destinationId");
            }

            var request = new RestRequest {Resource = "destinations/{destinationId}", Method = Method.DELETE, RequestFormat = DataFormat.Json};
            request.AddUrlSegment("destinationId", destinationId);

            // Non-generic Execute, since the body is never read.
            var response = RestClient.Execute(request);

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                throw new DestinationDoesNotExistException(string.Format("Destination with id {0} does not exist", destinationId));
            }

            // Only 204 is accepted; a 200 from the server would throw LibraryApiException.
            HandleErrorResponses(response, HttpStatusCode.NoContent);
            return true;
        }

        public Task<bool> RemoveDestinationAsync(string destinationId)
        {
            if (string.IsNullOrWhiteSpace(destinationId))
            {
                throw new ArgumentException("The destination id cannot be null or empty", "destinationId");
            }

            var request = new RestRequest { Resource = "destinations/{destinationId}", Method = Method.DELETE, RequestFormat = DataFormat.Json };
            request.AddUrlSegment("destinationId", destinationId);

            // The Task completes with true after a 204, or faults with the same exceptions as the
            // synchronous form.
            return RestClient.AuthenticateAndExecuteTaskAsync(request, _accessTokenProvider)
                             .ContinueAndPropagateExceptions(response =>
                             {
                                 if (response.StatusCode == HttpStatusCode.NotFound)
                                 {
                                     throw new DestinationDoesNotExistException(string.Format("Destination with id {0} does not exist", destinationId));
                                 }

                                 HandleErrorResponses(response, HttpStatusCode.NoContent);
                                 return true;
                             });
        }

        /// <summary>
        /// Turns a status code into an exception unless it is expected. 401 always throws
        /// UnauthorizedException, even if listed as expected. 409 first looks for an update_auth
        /// Link header, and if none is present throws LibraryApiException unless 409 is expected.
        /// Every other unexpected code throws LibraryApiException with the status stored under
        /// ResponseHttpStatusCodeKey; a 500 when OK is expected yields Data holding
        /// InternalServerError.
        /// </summary>
        private static void HandleErrorResponses(IRestResponse response, params HttpStatusCode[] expected)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                case HttpStatusCode.Conflict:
                    // Called before the expected-code test, so a Link header wins even when 409
                    // would be acceptable.
                    ThrowUpdateAuthCredentialsExceptionIfUpdateAuthLinkHeaderPresent(response);
                    if (!expected.ToList().Contains(response.StatusCode))
                    {
                        throw new LibraryApiException(response.ToErrorString());
                    }
                    break;
                default:
                    if (!expected.ToList().Contains(response.StatusCode))
                    {
                        var ex = new LibraryApiException(response.ToErrorString());
                        // Stored so callers can branch on the status without parsing the message.
                        ex.Data[ResponseHttpStatusCodeKey] = response.StatusCode;
                        throw ex;
                    }
                    break;
            }
        }

        /// <summary>
        /// Fires only when the status equals the given success code and Data is null, meaning the
        /// body was missing or could not be mapped to T; other statuses pass untouched because
        /// HandleErrorResponses has already vetted them.
        /// </summary>
        private static void VerifyDeserializationSuccess<T>(IRestResponse<T> response, HttpStatusCode successfulResponseCode) where T : class
        {
            if (response.StatusCode == successfulResponseCode && response.Data == null)
            {
                throw new DeserializationFailureException(string.Format("Failed to deserialize server response to type {0}", typeof(T).Name));
            }
        }

        private static void ThrowUpdateAuthCredentialsExceptionIfUpdateAuthLinkHeaderPresent(IRestResponse response)
        {
            // Header names are matched case-sensitively against "Link"; more than one Link header
            // makes SingleOrDefault throw InvalidOperationException.
            var linkHeader = response.Headers.SingleOrDefault(header => header.Name.Equals("Link"));
            if (linkHeader != null)
            {
                var links = WebLinkParser.ParseLinks(null, linkHeader.Value.ToString());
                // Relation types are compared to update_auth ignoring case; if no parsed link has
                // that relation, First throws InvalidOperationException instead of the update
                // exception.
                var updateAuthCredentialsLink = links.First(link => link.RelationTypes.Any(relation => string.Equals(relation, "update_auth", StringComparison.OrdinalIgnoreCase)));
                // The message comes from response.ToString(), unlike the ToErrorString used for
                // the other failures.
                var updateAuthCredentialsException = new UpdateAuthCredentialsException(response.ToString());
                // The link's HRef is exposed under UpdateAuthenticationUriKey for the caller to
                // follow.
                updateAuthCredentialsException.Data[UpdateAuthenticationUriKey] = updateAuthCredentialsLink.HRef;
                throw updateAuthCredentialsException;
            }
        }
    }
}
