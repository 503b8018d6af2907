namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// A publish is a file, or a folder that holds other publishes.
    /// </summary>
    public enum PublishType
    {
        File,
        Folder
    }
}
