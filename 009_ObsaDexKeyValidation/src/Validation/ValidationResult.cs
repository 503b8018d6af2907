/*
 * Validation outcomes: negative values are errors, 0 unset, 1 invalid, 50 an interim still-working
 * report and 100 valid.
 */
namespace ObsaDex.KeyValidation.Validation
{
    public enum ValidationResult
    {
        PossibleProxyError = -6,
        ProxyError = -5,
        TimeoutError = -4,
        ServerError = -3,
        InternetConnectionError = -2,
        Error = -1,
        ResultNotSet = 0,
        Invalid = 1,
        StillWorking = 50,
        Valid = 100 
    }
}
