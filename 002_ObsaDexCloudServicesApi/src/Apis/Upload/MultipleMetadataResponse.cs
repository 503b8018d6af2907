namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    /// <summary>
    /// Wraps a single result in a batch metadata response.
    /// </summary>
    public class MultipleMetadataResponse
    {
        /// <summary>
        /// May be null when the batch has no result for an id.
        /// </summary>
        public MetadataResponse Result { get; set; }
    }
}
