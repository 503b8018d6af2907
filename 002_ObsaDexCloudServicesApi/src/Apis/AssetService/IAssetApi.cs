/*
 * Declares asset operations scoped by collection name: listing a collection's assets with an
 * optional filter, fetching or deleting by key, and creating from a request.
 */
using System.Collections.Generic;
using ObsaDex.CloudServices.Api.Models.AssetService;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    public interface IAssetApi
    {
        List<Asset> GetAssetsInCollection(string collectionName, string filter = null);

        Asset GetAsset(string collectionName, string assetKey);

        Asset CreateAsset(CreateAssetRequest createRequest);
        
        void DeleteAsset(string collectionName, string assetKey);
    }
}
