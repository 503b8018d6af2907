/*
 * Turns a failed RestSharp response into a readable error string. It first tries to parse the body
 * as a JSON error object and, if that gives an object, reports its message with the status code
 * and description. Otherwise it falls back to a string with the call status, error message, status
 * code, description and body, plus the exception when one was recorded.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using RestSharp;

namespace ObsaDex.CloudServices.Sdk.Common.RestSharp
{
    public static class RestResponseExtensions
    {
        public static string ToErrorString(this IRestResponse response)
        {
            return GetErrorString(response);
        }

        private static T Deserialize<T>(IRestResponse response) where T : new()
        {
            using (var reader = new StringReader(response.Content))
            {
                var jsonSerializer = new JsonSerializer();
                return jsonSerializer.Deserialize<T>(new JsonTextReader(reader));
            }
        }

        public static string GetErrorString(IRestResponse response)
        {
            try
            {
                var errorResponse = Deserialize<ApiErrorResponse>(response);
                // An empty body deserializes to null, so it drops through to the fallback strings.
                if (errorResponse != null)
                {
                    // A JSON object without a message field still lands here, leaving the message
                    // slot empty.
                    return String.Format("API failure occurred. errorMesage: {0} statusCode: {1} statusDescription: {2}", errorResponse.Message, response.StatusCode, response.StatusDescription);
                }
            }
            catch (JsonException)
            {
                // Response body was not our api error message object
            }
            if (response.ErrorException != null)
            {
                return String.Format("API failure occurred. apiCallStatus: {0}, error message: {1} and exception {2}. statusCode: {3} statusDescription: {4} content of response: {5}", response.ResponseStatus, response.ErrorMessage, response.ErrorException, response.StatusCode, response.StatusDescription, response.Content);
            }
            return String.Format("API failure occurred. apiCallStatus: {0} and error message: {1}. statusCode: {2} statusDescription: {3} content of response: {4}", response.ResponseStatus, response.ErrorMessage, response.StatusCode, response.StatusDescription, response.Content);
        }
    }
}
