/*
 * Checks a product key against the activation server. It serializes the KeyValidationRequest,
 * posts it to the validatekey endpoint signed with the stored key pair, and casts the reply's
 * ValidationResult field to the ValidationResult enum.
 */
namespace ObsaDex.KeyValidation.SystemApis
{
    using System;
    using Codeplex.Data;
    using Validation;

    public class ActivationApi : IActivationApi
    {
        private readonly Uri _baseServerUri;
        private readonly string _apiPublicKey;
        private readonly string _apiSecretKey;

        public ActivationApi(string apiPublicKey, string apiSecretKey, Uri baseServerUri)
        {
            _apiPublicKey = apiPublicKey;
            _apiSecretKey = apiSecretKey;
            _baseServerUri = baseServerUri;
        }

        public ValidationResult ValidateKey(KeyValidationRequest validationRequest)
        {
            // Each public property of the request, including DaysSinceInstall, becomes a JSON
            // field and therefore also part of the signed query.
            var requestData = DynamicJson.Serialize(validationRequest);

            var url = new Uri(_baseServerUri, "/v/1/activation/validatekey");
            
            var request = new SecuredJsonRequest(url);
            var responseData = request.DoPost(requestData, _apiPublicKey, _apiSecretKey);

            return (ValidationResult)responseData.ValidationResult;
        }
    }
}
