namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    /// The "error_detail" code of a token endpoint reply; None when the reply carries none.
    /// </summary>
    public enum AccessTokenErrorDetail
    {
        None,
        InvalidScope,
        InvalidCredentials
    }
}
