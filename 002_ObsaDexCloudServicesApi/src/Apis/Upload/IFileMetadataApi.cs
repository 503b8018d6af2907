/*
 * Declares the metadata calls for stored files, most in both a blocking and a Task form. Reads
 * take one file id or many, and writes put one entry or several on a single file id.
 * UpdateFromXmp, which is blocking only, pairs a file id with an XMP id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    /// <summary>
    /// Reads and writes the metadata entries kept for stored files.
    /// </summary>
    public interface IFileMetadataApi
    {
        MetadataResponse Get(string id);

        List<MetadataResponse> Get(IEnumerable<string> ids);

        Task<MetadataResponse> GetAsync(string id);

        Task<List<MetadataResponse>> GetAsync(IEnumerable<string> ids);

        void Set(string id, MetadataEntry metadata);

        void Set(string id, IEnumerable<MetadataEntry> metadata);

        Task SetAsync(string id, MetadataEntry metadata);

        Task SetAsync(string id, IEnumerable<MetadataEntry> metadata);

        void UpdateFromXmp(string id, string xmpId);
    }
}
