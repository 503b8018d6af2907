namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    /// The "error" code of a token endpoint reply; None when the reply carries none.
    /// </summary>
    public enum AccessTokenError
    {
        None,
        InvalidRequest,
        InvalidClient,
        InvalidGrant
    }
}
