/*
 * Sends first-run notices to the activation server as signed JSON POSTs and reduces each reply to
 * a success or error result. The two public methods differ only in the endpoint path. Both hand
 * the request and URL to CallFirstRunMethod, which serializes the request, posts it with the
 * stored key pair and reads the reply's Success field.
 */
using Codeplex.Data;
using ObsaDex.KeyValidation.SystemApis;

namespace ObsaDex.KeyValidation.FirstRun
{
    using System;

    internal class FirstRunApi
    {
        private readonly Uri _baseServer;
        private readonly string _apiPublicKey;
        private readonly string _apiSecretKey;

        public FirstRunApi(Uri server, string apiPublicKey, string apiSecretKey)
        {
            _baseServer = server;
            _apiPublicKey = apiPublicKey;
            _apiSecretKey = apiSecretKey;
        }

        public FirstRunResult SendFirstRunWithKey(FirstRunRequest request)
        {
            // The leading slash makes this path replace any path already on the base server URI,
            // keeping only its scheme, host and port.
            var url = new Uri(_baseServer, "/v/1/activation/FirstRunWithKey");

            return CallFirstRunMethod(request, url);
        }

        public FirstRunResult SendFirstRunWithoutKey(FirstRunRequest request)
        {
            var url = new Uri(_baseServer, "/v/1/activation/FirstRunWithoutKey");

            return CallFirstRunMethod(request, url);
        }

        private FirstRunResult CallFirstRunMethod(FirstRunRequest request, Uri url)
        {
            // A null request is sent as an empty body instead of being serialized.
            var requestJson = request == null ? string.Empty : DynamicJson.Serialize(request);

            var webRequest = new SecuredJsonRequest(url);
            var responseJson = webRequest.DoPost(requestJson, _apiPublicKey, _apiSecretKey);
            
            return responseJson.Success ? FirstRunResult.Success : FirstRunResult.Error;
        }
    }
}
