/*
 * Error categories for background validation, 1 and up, with 0 unset; ValidationEventArgs maps
 * them by name into ValidationResult.
 */
namespace ObsaDex.KeyValidation.Validation
{
    public enum ErrorResult
    {
        ResultNotSet = 0,
        UnexpectedError = 1,
        InternetConnectionError = 2,
        ServerError = 3,
        TimeoutError = 4,
        ProxyError = 5,
        PossibleProxyError = 6
    }
}
