/*
 * Follows the notification fetch through a cloud server. The constructor registers a client,
 * creates a notifications collection and stores one asset whose content is a message in JSON. The
 * test reads the asset back, parses it into Message with a month-first US date format, and
 * round-trips a MessageData list through JSON to show that the read flag, timestamp and link URL
 * survive the cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using InProductNotifications;
using MessageGrabber;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ObsaDex.CloudServices.Api.Clients.AssetService;
using Xunit;

namespace Notifications.Tests
{
    /// <summary>
    /// The fetch, parse and cache steps of InProductNotificationsWrapper, taken as it takes them,
    /// against the asset service stand-in. The wrapper itself holds WPF fields and does not load
    /// under Mono.
    /// </summary>
    public class FetchTests : IDisposable
    {
        private readonly CloudServer.CloudServer _server = new CloudServer.CloudServer();

        public FetchTests()
        {
            // The server must be started before the client is registered and the collection and
            // asset are created through it.
            _server.Start();
            _server.Sts.AddClient("studio", "s3cret");
            var writer = new AssetClient(new AssetConfig(_server.BaseUrl, "studio", "s3cret", null, _server.BaseUrl, null));
            writer.CreateCollection("notifications", "Notifications", "In-product notifications");
            // The content is the message JSON as a string; its CreationTime is written month, day,
            // year, then a 24-hour time.
            writer.CreateAsset("notifications", "m1", new DateTime(2026, 12, 1), new DateTime(2027, 1, 1),
                "{\"UniqueId\":\"m1\",\"Text\":\"See the notes\",\"CreationTime\":\"12/01/2026 14:30:00\",\"Avatar\":\"http://127.0.0.1/a.png\","
                + "\"Links\":[{\"Text\":\"notes\",\"Url\":\"http://127.0.0.1/notes\",\"StartIndex\":8,\"StopIndex\":13}],\"Username\":\"Hints\",\"Handle\":\"@hints\"}");
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        [Fact]
        public void CollectionsMessagesParseAndKeepTheirReadFlagInTheCache()
        {
            // The reader is built from the base URL alone, unlike the writer, and lists the single
            // asset.
            var assets = new AssetClient(new AssetConfig(_server.BaseUrl), false).GetAssetsInCollection("notifications");
            // The converter's MM/dd/yyyy HH:mm:ss format with en-US culture reads the month before
            // the day, which the next assertion checks.
            var message = JsonConvert.DeserializeObject<Message>(assets.Single().Content,
                new IsoDateTimeConverter { DateTimeFormat = "MM/dd/yyyy HH:mm:ss", Culture = new CultureInfo("en-US") });
            Assert.Equal(new DateTime(2026, 12, 1, 14, 30, 0), message.CreationTime);
            Assert.Equal("@hints", message.Handle);
            Assert.Equal(8, message.Links.Single().StartIndex);

            // The cache is indented JSON of MessageData, and default settings read it back.
            var cache = JsonConvert.SerializeObject(new List<MessageData>
            {
                new MessageData { UniqueId = message.UniqueId, Timestamp = message.CreationTime, Read = true,
                                  Links = new List<InProductNotifications.Link> { new InProductNotifications.Link { Url = message.Links[0].Url } } }
            }, Formatting.Indented);
            // Read, Timestamp and the link URL must come back as written.
            var cached = JsonConvert.DeserializeObject<List<MessageData>>(cache).Single();
            Assert.True(cached.Read);
            Assert.Equal(message.CreationTime, cached.Timestamp);
            Assert.Equal("http://127.0.0.1/notes", cached.Links.Single().Url);
        }
    }
}
