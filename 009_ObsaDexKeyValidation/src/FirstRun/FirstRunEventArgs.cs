/*
 * Carries the outcome of a first-run call to StatusChanged subscribers: either a FirstRunResult
 * passed straight in, or one mapped from a network ErrorResult together with the exception's full
 * text.
 */
using System;
using ObsaDex.KeyValidation.Validation;

namespace ObsaDex.KeyValidation.FirstRun
{
    public class FirstRunEventArgs : EventArgs
    {
        public FirstRunResult FirstRunResult { get; private set; }
        /// <summary>
        /// Set only by the error constructor, so it stays null for completed calls and
        /// still-working updates.
        /// </summary>
        public string ErrorInformation { get; private set; }

        public FirstRunEventArgs(FirstRunResult result)
        {
            FirstRunResult = result;
        }

        public FirstRunEventArgs(ErrorResult result, Exception exception)
        {
            FirstRunResult = ConvertErrorResult(result);
            ErrorInformation = exception.ToString();
        }

        /// <summary>
        /// Maps each ErrorResult to the FirstRunResult of the same name. Any other value, such as
        /// UnexpectedError, falls through to the generic Error.
        /// </summary>
        private static FirstRunResult ConvertErrorResult(ErrorResult result)
        {
            switch (result)
            {
                case ErrorResult.InternetConnectionError:
                    return FirstRunResult.InternetConnectionError;
                case ErrorResult.PossibleProxyError:
                    return FirstRunResult.PossibleProxyError;
                case ErrorResult.ProxyError:
                    return FirstRunResult.ProxyError;
                case ErrorResult.ResultNotSet:
                    return FirstRunResult.ResultNotSet;
                case ErrorResult.ServerError:
                    return FirstRunResult.ServerError;
                case ErrorResult.TimeoutError:
                    return FirstRunResult.TimeoutError;
                default:
                    return FirstRunResult.Error;
            }
        }
    }
}
