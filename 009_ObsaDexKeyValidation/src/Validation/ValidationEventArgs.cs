/*
 * Event args carrying a ValidationResult and, for failures, the exception text; the error
 * constructor translates ErrorResult into ValidationResult by name.
 */
using System;

namespace ObsaDex.KeyValidation.Validation
{
    /// <summary>
    /// Validation results contain a validation result (like Valid) and error information
    /// (like stack trace or json response).
    /// </summary>
    public class ValidationEventArgs : EventArgs
    {
        public ValidationResult ValidationResult { get; private set; }
        public string ErrorInformation { get; private set; }

        /// <summary>
        /// ErrorInformation stays null for results built this way.
        /// </summary>
        public ValidationEventArgs(ValidationResult validationResult)
        {
            ValidationResult = validationResult;
        }

        public ValidationEventArgs(ErrorResult errorResult, Exception exception)
        {
            ValidationResult = ConvertErrorResult(errorResult);
            
            // exception must be non-null, since ToString is called on it.
            ErrorInformation = exception.ToString();
        }

        /// <summary>
        /// Mapping goes by name, not number: ErrorResult.ServerError is 3 but becomes
        /// ValidationResult.ServerError, -3, whereas a cast would yield 3, which no
        /// ValidationResult member has. UnexpectedError and any unlisted value become Error.
        /// </summary>
        private static ValidationResult ConvertErrorResult(ErrorResult result)
        {
            switch (result)
            {
                case ErrorResult.InternetConnectionError:
                    return ValidationResult.InternetConnectionError;
                case ErrorResult.PossibleProxyError:
                    return ValidationResult.PossibleProxyError;
                case ErrorResult.ProxyError:
                    return ValidationResult.ProxyError;
                case ErrorResult.ResultNotSet:
                    return ValidationResult.ResultNotSet;
                case ErrorResult.ServerError:
                    return ValidationResult.ServerError;
                case ErrorResult.TimeoutError:
                    return ValidationResult.TimeoutError;
            }
            return ValidationResult.Error;
        }
    }
}
