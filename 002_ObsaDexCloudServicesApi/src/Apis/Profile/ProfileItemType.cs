namespace ObsaDex.CloudServices.Api.Apis.Profile
{
    /// <summary>
    /// How a profile value is stored: plain text, or a JSON array.
    /// </summary>
    public enum ProfileItemType
    {
        String,
        Array
    }
}
