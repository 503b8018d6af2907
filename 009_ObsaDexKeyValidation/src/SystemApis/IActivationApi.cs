/*
 * Contract for sending a key validation request and getting back its result.
 */
using ObsaDex.KeyValidation.Validation;

namespace ObsaDex.KeyValidation.SystemApis
{
    public interface IActivationApi
    {
        ValidationResult ValidateKey(KeyValidationRequest validationRequest);
    }
}
