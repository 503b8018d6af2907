/*
 * Checks the file-metadata API against a running cloud. It stores two files, sets one entry by
 * hand on the first, and merges in entries read from the XMP packet stored as the second. It then
 * reads them back singly, in a batch and asynchronously, and checks the errors for an unknown id
 * and an entry with no name.
 */
using System;
using System.Linq;
using ObsaDex.CloudServices.Api.Apis.Exceptions;
using ObsaDex.CloudServices.Api.Apis.Upload;
using Xunit;

namespace CloudServices.Tests
{
    public class MetadataTests : IDisposable
    {
        /// <summary>
        /// An XMP packet with a format attribute and an x-default title. After UpdateFromXmp they
        /// appear as the dc:format and dc:title entries beside the hand-set one.
        /// </summary>
        private const string Xmp = "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">"
            + "<rdf:Description rdf:about=\"\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\" dc:format=\"video/mp4\">"
            + "<dc:title><rdf:Alt><rdf:li xml:lang=\"x-default\">Demo</rdf:li></rdf:Alt></dc:title>"
            + "</rdf:Description></rdf:RDF></x:xmpmeta>";

        private readonly Cloud _cloud = new Cloud();

        public void Dispose() { _cloud.Dispose(); }

        [Fact]
        public void SetsGetsAndReadsMetadataFromXmp()
        {
            var provider = _cloud.SignIn();
            var video = _cloud.Store("video");
            var xmp = _cloud.Store(Xmp);
            var api = new FileMetadataApi(provider, new Uri(_cloud.Url));

            api.Set(video, new MetadataEntry { Name = "camera", Value = "screen" });
            // The XMP is passed as the id of a stored file, not as text, so its content is read
            // from storage.
            api.UpdateFromXmp(video, xmp);

            // A second API built from the URL alone reads the metadata back.
            var metadata = new FileMetadataApi(new Uri(_cloud.Url)).Get(video);
            Assert.True(metadata.IsReady);
            // The three entries are expected in this order: the hand-set one first, then the two
            // taken from the XMP.
            Assert.Equal(new[] { "camera=screen", "dc:format=video/mp4", "dc:title=Demo" }, metadata.Metadata.Select(m => m.Name + "=" + m.Value));
            // A batch get keeps the input order and yields null for an unknown id, where the
            // single get below throws.
            Assert.Equal(new[] { video, null }, api.Get(new[] { video, "nope" }).Select(m => m == null ? null : m.Id));
            Assert.Equal(video, api.GetAsync(new[] { video }).Result.Single().Id);
            Assert.Throws<IdNotFoundException>(() => api.Get("nope"));
            Assert.Throws<RequestFormatException>(() => api.Set(video, new MetadataEntry { Value = "no name" }));
        }
    }
}
