namespace SharedLibrary.Product.Services.NativeInterop
{
    /// <summary>
    /// ICloudPlace represents a single Cloud Place that Desktop applications will use when manipulating uploads
    /// </summary>
    public interface ICloudPlace
    {
        /// <summary>
        /// The index is read-only and identifies the place by position, alongside its destination
        /// id.
        /// </summary>
        uint PlaceIndex { get; }
        string DestinationId { get; }
        /// <summary>
        /// Display fields can be changed; the index and destination id cannot.
        /// </summary>
        string Name { get; set; }
        string Description { get; set; }
        string AccountName { get; set; }
        string LogoLocation { get; set; }
    }
}
