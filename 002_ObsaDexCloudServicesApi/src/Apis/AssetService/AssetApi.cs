using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Models.AssetService;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Sdk.Common.RestSharp;

using RestSharp;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    /// <summary>
    /// Provides CRUD operations for assets within a collection targeting version 2 of the Asset Service.
    /// </summary>
    public class AssetApi : BaseApi, IAssetApi
    {
        /// <summary>
        /// Initialize a new instance of <see cref="AssetApi"/> using the provided
        /// access token provider and configuration
        /// </summary>
        /// <param name="tokenProvider">An object capable of providing a valid authentication token</param>
        /// <param name="config">The configuration used to build requests to all API endpoints</param>
        public AssetApi(IOauth2AccessTokenProvider tokenProvider, ApiConfig config) : base(tokenProvider, config, "api/v2")
        {
        }

        /// <summary>
        /// Unauthenticated client, no token provider needed.
        /// </summary>
        public AssetApi(ApiConfig config) : base(null, config, "api/v2", false)
        {
        }

        /// <summary>
        /// Retrieve an asset by name from the asset service
        /// </summary>
        /// <param name="collectionName">The name of collection containing the asset</param>
        /// <param name="assetKey">The name of the asset</param>
        /// <returns>The Asset object</returns>
        public Asset GetAsset(string collectionName, string assetKey)
        {
            // Whitespace-only names fail here because they would produce a malformed path.
            if (string.IsNullOrWhiteSpace(collectionName))
            {
                throw new ArgumentException("The collection name cannot be null or empty", "collectionName");
            }

            if (string.IsNullOrWhiteSpace(assetKey))
            {
                throw new ArgumentException("The asset key cannot be null or empty", "assetKey");
            }

            var request = new RestRequest
            {
                Resource = string.Format("assets/{0}/{1}", collectionName, assetKey),
                Method = Method.GET,
                RequestFormat = DataFormat.Json,
                JsonSerializer = new RestSharpDataContractJsonSerializer()
            };

            // have the server send JSON in response to our request
            request.AddHeader("Accept", "application/json");

            // Only 404 gets its own exception; 401 falls into the unexpected-response case here.
            var response = RestClient.Execute<Asset>(request);
            switch (response.StatusCode)
            {
                case HttpStatusCode.NotFound:
                    {
                        throw new ResourceDoesNotExistException(response.ToErrorString());
                    }
            }

            // Any status other than 200 is an error, including other 2xx codes.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new UnexpectedServerResponseException(response.ToErrorString());
            }

            return response.Data;
        }

        /// <summary>
        /// Retrieve the assets contained in the collection, including a
        /// colon delimited filter string if supplied
        /// </summary>
        /// <param name="collectionName">The name of the collection to query</param>
        /// <param name="filter">Optional filter string consisting of 'attribute:value'</param>
        public List<Asset> GetAssetsInCollection(string collectionName, string filter = null)
        {
            if (string.IsNullOrWhiteSpace(collectionName))
            {
                throw new ArgumentException("The collection name cannot be null or empty", "collectionName");
            }

            // query for all assets in the collection, include a filter if provided
            string resourceUrn = string.Format("assets/{0}", collectionName);
            // Whitespace-only filters are dropped and the whole collection is returned.
            if (!string.IsNullOrWhiteSpace(filter))
            {
                resourceUrn = string.Format("{0}?filter={1}", resourceUrn, filter);
            }

            var request = new RestRequest
            {
                Resource = resourceUrn,
                Method = Method.GET,
                RequestFormat = DataFormat.Json,
                JsonSerializer = new RestSharpDataContractJsonSerializer()
            };

            // have the server send JSON in response to our request
            request.AddHeader("Accept", "application/json");

            // The data may be null if the body is not a JSON list.
            var response = RestClient.Execute<List<Asset>>(request);
            switch (response.StatusCode)
            {
                case HttpStatusCode.NotFound:
                    {
                        throw new ResourceDoesNotExistException(response.ToErrorString());
                    }
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new UnexpectedServerResponseException(response.ToErrorString());
            }

            return response.Data;
        }

        /// <summary>
        /// Creates a new asset in the asset service associated with the current authentication token
        /// </summary>
        /// <param name="createRequest">The request to create the new asset</param>
        /// <returns>The asset object of the created asset</returns>
        public Asset CreateAsset(CreateAssetRequest createRequest)
        {
            // Throws NullReferenceException if createRequest itself is null.
            if (string.IsNullOrWhiteSpace(createRequest.CollectionName))
            {
                throw new ArgumentException("The collection name cannot be null or empty");
            }

            // Upper-case collection names are rejected before any request is sent.
            if (createRequest.CollectionName.Any(char.IsUpper))
            {
                throw new ArgumentException("The collection name must contain only lower-case characters");
            }

            if (string.IsNullOrWhiteSpace(createRequest.Name))
            {
                throw new ArgumentException("The asset name cannot be null or empty");
            }

            // Whitespace-only content counts as empty.
            if (string.IsNullOrWhiteSpace(createRequest.Content))
            {
                throw new ArgumentException("The asset content cannot be null or empty");
            }

            var request = new RestRequest
            {
                Resource = "assets",
                Method = Method.POST,
                RequestFormat = DataFormat.Json,
                JsonSerializer = new RestSharpDataContractJsonSerializer()
            };

            // have the server send JSON in response to our request
            request.AddHeader("Accept", "application/json");

            request.AddBody(createRequest);

            var response = RestClient.Execute<Asset>(request);
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());

                case HttpStatusCode.NotFound:
                    throw new ResourceDoesNotExistException(response.ToErrorString());

                // 409 means an asset with this key already exists.
                case HttpStatusCode.Conflict:
                    throw new ResourceAlreadyExistsException(response.ToErrorString());
            }

            // Creation succeeds only on 200, not 201.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new UnexpectedServerResponseException(response.ToErrorString());
            }

            return response.Data;
        }

        /// <summary>
        /// Deletes an asset from the Asset Service
        /// </summary>
        /// <param name="collectionName">The name of the collection containing the asset</param>
        /// <param name="assetKey">The key of the asset to be deleted</param>
        public void DeleteAsset(string collectionName, string assetKey)
        {
            if (String.IsNullOrWhiteSpace(collectionName))
            {
                throw new ArgumentException("The collection name cannot be null or empty", "collectionName");
            }

            if (String.IsNullOrWhiteSpace(assetKey))
            {
                throw new ArgumentException("The asset key cannot be null or empty", "assetKey");
            }

            var request = new RestRequest
            {
                Resource = string.Format("assets/{0}/{1}", collectionName, assetKey),
                Method = Method.DELETE,
                RequestFormat = DataFormat.Json,
                JsonSerializer = new RestSharpDataContractJsonSerializer()
            };

            // have the server send JSON in response to our request
            request.AddHeader("Accept", "application/json");

            // No typed data; only the status is checked.
            var response = RestClient.Execute(request);
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    throw new UnauthorizedException(response.ToErrorString());

                case HttpStatusCode.NotFound:
                    throw new ResourceDoesNotExistException(response.ToErrorString());
            }

            // Deletion succeeds only on 200; a 204 throws.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new UnexpectedServerResponseException(response.ToErrorString());
            }
        }
    }
}
