namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// What a destination lets the user do. The library service names Share, List, Publish, Stream
    /// and IsRelay; the UI asks for the same actions under the names that follow them.
    /// </summary>
    public enum DestinationAction
    {
        NotSet,
        Share,
        List,
        Publish,
        Stream,
        IsRelay,

        Unknown = NotSet,
        DestinationShow = Share,
        GetPublish = List,
        GetStoredFiles = Stream
    }
}
