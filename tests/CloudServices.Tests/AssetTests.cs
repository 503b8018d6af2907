/*
 * Checks the asset client end to end against a local Cloud, which each test instance creates and
 * Dispose tears down. A writer client, configured with the cloud's client id and secret, makes a
 * collection and two assets. A second client, given only the URL, reads them back, including a
 * "name:bye" filter. After the writer deletes, missing assets and collections surface as
 * exceptions, and a repeated collection name is refused.
 */
using System;
using System.Linq;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Clients.AssetService;
using Xunit;

namespace CloudServices.Tests
{
    public class AssetTests : IDisposable
    {
        private readonly Cloud _cloud = new Cloud();

        public void Dispose() { _cloud.Dispose(); }

        [Fact]
        public void CreatesListsFiltersAndDeletesCollectionsAndAssets()
        {
            var writer = new AssetClient(new AssetConfig(_cloud.Url, Cloud.ClientId, Cloud.ClientSecret, null, _cloud.Url, null));
            var reader = new AssetClient(new AssetConfig(_cloud.Url), false);

            writer.CreateCollection("news", "News", "In-product news");
            writer.CreateAsset("news", "hello", new DateTime(2026, 1, 2), new DateTime(2026, 3, 4), "{\"Title\":\"Hi\"}");
            writer.CreateAsset("news", "bye", new DateTime(2026, 1, 2), new DateTime(2026, 3, 4), "{\"Title\":\"Bye\"}");

            Assert.Equal("News", reader.GetAllCollections().Single().Title);
            // Assets are expected back in the order they were created, so hello comes before bye.
            Assert.Equal(new[] { "hello", "bye" }, reader.GetAssetsInCollection("news").Select(a => a.Name));
            Assert.Equal("{\"Title\":\"Bye\"}", reader.GetAssetsInCollection("news", "name:bye").Single().Content);
            Assert.Equal("hello", reader.GetAsset("news", "hello").AssetKey);
            Assert.Equal(new DateTime(2026, 3, 4), reader.GetAsset("news", "hello").EndDate);

            writer.DeleteAsset("news", "hello");
            Assert.Throws<ResourceDoesNotExistException>(() => reader.GetAsset("news", "hello"));
            Assert.Throws<ResourceAlreadyExistsException>(() => writer.CreateCollection("news", "News", "again"));
            writer.DeleteCollection("news");
            Assert.Empty(reader.GetAllCollections());
            Assert.Throws<ResourceDoesNotExistException>(() => reader.GetAssetsInCollection("news"));
        }
    }
}
