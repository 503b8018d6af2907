/*
 * Outcome codes for a first-run step: negative values are failures, zero means unset, 50 an
 * interim still-working state and 100 success.
 */
namespace ObsaDex.KeyValidation.FirstRun
{
    public enum FirstRunResult
    {
        PossibleProxyError = -6,
        ProxyError = -5,
        TimeoutError = -4,
        ServerError = -3,
        InternetConnectionError = -2,
        Error = -1,
        ResultNotSet = 0,
        StillWorking = 50,
        Success = 100
    }
}
