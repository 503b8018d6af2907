/*
 * Declares the asset service calls. Collections are listed, created and deleted by name, and
 * assets are read by key, listed, created and deleted inside a named collection.
 */
using System;
using System.Collections.Generic;
using ObsaDex.CloudServices.Api.Models.AssetService;

namespace ObsaDex.CloudServices.Api.Clients.AssetService
{
    /// <summary>
    /// Collections and the dated assets they hold in the asset service.
    /// </summary>
    public interface IAssetClient
    {
        List<AssetCollection> GetAllCollections();

        void CreateCollection(string name, string title, string description);

        void DeleteCollection(string name);

        Asset GetAsset(string collectionName, string assetKey);

        List<Asset> GetAssetsInCollection(string collectionName);

        /// <summary>
        /// Gives the same listing as the overload above, narrowed by a filter string.
        /// </summary>
        List<Asset> GetAssetsInCollection(string collectionName, string filter);

        /// <summary>
        /// The new asset gets a name, a start and an end DateTime, and string content, and the
        /// created Asset is returned.
        /// </summary>
        Asset CreateAsset(string collectionName, string assetName, DateTime startDate, DateTime endDate, string content);

        void DeleteAsset(string collectionName, string assetKey);
    }
}
