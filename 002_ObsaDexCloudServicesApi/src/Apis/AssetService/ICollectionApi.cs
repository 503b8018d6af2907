/*
 * Declares collection management: listing every collection, creating one from a request, and
 * deleting by name.
 */
using System.Collections.Generic;
using ObsaDex.CloudServices.Api.Models.AssetService;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    public interface ICollectionApi
    {
        List<AssetCollection> GetAllCollections();

        void CreateCollection(CreateCollectionRequest createRequest);

        void DeleteCollection(string name);
    }
}
