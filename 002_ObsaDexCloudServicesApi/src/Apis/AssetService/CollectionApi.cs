/*
 * Wraps the collections endpoints of a REST service: listing all collections, creating one, and
 * deleting one by name. Each method builds a RestRequest with a data-contract JSON serializer and
 * an Accept header for JSON, sends it through the RestClient inherited from BaseApi, and then
 * turns the HTTP status code into either a normal return or a specific exception. Only 200 OK
 * counts as success. Status codes without a case of their own become
 * UnexpectedServerResponseException. The two constructors differ only in whether a token provider
 * and a true flag are handed to BaseApi.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RestSharp;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Models.AssetService;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Sdk.Common.RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    public class CollectionApi : BaseApi, ICollectionApi
    {
        public CollectionApi(IOauth2AccessTokenProvider tokenProvider, ApiConfig config) : 
            base(tokenProvider, config, "api/v2", true) {}

        /// <summary>
        /// Passes null for the token provider and false for the flag that the first constructor
        /// sets to true.
        /// </summary>
        public CollectionApi(ApiConfig config) : base(null, config, "api/v2", false) { }

        /// <summary>
        /// Unlike the create and delete methods, this one has no separate case for 401, so an
        /// unauthorized response surfaces as UnexpectedServerResponseException.
        /// </summary>
        public List<AssetCollection> GetAllCollections()
        {
            var request = new RestRequest
                              {
                                  Resource = "collections",
                                  Method = Method.GET,
                                  RequestFormat = DataFormat.Json,
                                  JsonSerializer = new RestSharpDataContractJsonSerializer()
                              };

            request.AddHeader("Accept", "application/json");

            // The generic Execute deserializes the body into a list of AssetCollection, and on 200
            // that Data value is returned unchanged.
            var response = RestClient.Execute<List<AssetCollection>>(request);

            switch (response.StatusCode)
            {
                case HttpStatusCode.NotFound:
                    throw new ResourceDoesNotExistException(response.ToErrorString());
                case HttpStatusCode.OK:
                    break;
                default:
                    throw new UnexpectedServerResponseException(response.ToErrorString());
            }

            return response.Data;
        }

        /// <summary>
        /// All checks run before any request is built, so a rejected argument never reaches the
        /// server; createRequest itself is not checked, so its properties are read directly.
        /// </summary>
        public void CreateCollection(CreateCollectionRequest createRequest)
        {
            if (string.IsNullOrWhiteSpace(createRequest.Name))
            {
                throw new ArgumentException("The collection name cannot be empty");
            }
            // Only upper-case letters are rejected: "photos-2" passes, while "Photos" fails on
            // 'P'; digits, hyphens and spaces are not examined here.
            if (createRequest.Name.Any(char.IsUpper))
            {
                throw new ArgumentException("The collection name must contain only lower-case characters");
            }
            if (string.IsNullOrWhiteSpace(createRequest.Title))
            {
                throw new ArgumentException("The collection title cannot be empty");
            }
            if (string.IsNullOrWhiteSpace(createRequest.Description))
            {
                throw new ArgumentException("The collection description cannot be empty");
            }

            var request = new RestRequest
                              {
                                  Resource = "collections",
                                  Method = Method.POST,
                                  RequestFormat = DataFormat.Json,
                                  JsonSerializer = new RestSharpDataContractJsonSerializer()
                              };

            request.AddHeader("Accept", "application/json");
            // The whole request object becomes the JSON body, using the serializer assigned above.
            request.AddBody(createRequest);

            var response = RestClient.Execute(request);

            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                // This is the only branch whose message is built from the requested name rather
                // than from the response.
                case HttpStatusCode.Conflict:
                    throw new ResourceAlreadyExistsException(string.Format("This collection already exists: {0}", createRequest.Name));
                case HttpStatusCode.OK:
                    break;
                default:
                    throw new UnexpectedServerResponseException(response.ToErrorString());
            }
        }

        /// <summary>
        /// Whitespace-only names are rejected as well as null and empty ones.
        /// </summary>
        public void DeleteCollection(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("The collection name cannot be null or empty", "name");
            }

            // The name is placed into the path as given, so "archive" becomes the resource
            // "collections/archive".
            var request = new RestRequest
                              {
                                  Resource = string.Format("collections/{0}", name),
                                  Method = Method.DELETE,
                                  RequestFormat = DataFormat.Json,
                                  JsonSerializer = new RestSharpDataContractJsonSerializer()
                              };

            request.AddHeader("Accept", "application/json");

            // The non-generic Execute is used because only the status code is inspected, not the
            // body.
            var response = RestClient.Execute(request);

            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());
                case HttpStatusCode.NotFound:
                    throw new ResourceDoesNotExistException(response.ToErrorString());
                case HttpStatusCode.OK:
                    break;
                default:
                    throw new UnexpectedServerResponseException(response.ToErrorString());
            }
        }
    }
}
