namespace SharedLibrary.Product.Services.NativeInterop
{
    /// <summary>
    /// A cloud place made from one of the user's destinations, at its position in the listing.
    /// </summary>
    public class CloudPlace : ICloudPlace
    {
        public CloudPlace(uint placeIndex, string destinationId)
        {
            PlaceIndex = placeIndex;
            DestinationId = destinationId;
        }

        public uint PlaceIndex { get; private set; }
        public string DestinationId { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string AccountName { get; set; }
        public string LogoLocation { get; set; }
    }
}
