/*
 * Posts a JSON body to a fixed URL with an Authorization signature and returns the parsed JSON
 * reply as a dynamic object. The signature covers the HTTP method, the URL path and a query
 * string. That string is built from the URL's own query plus each top-level body field as
 * key=value, joined by ampersands.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using Codeplex.Data;
using ObsaDex.CloudServices.SecureApi;

namespace ObsaDex.KeyValidation.SystemApis
{
    using System;
    using System.IO;

    public class SecuredJsonRequest
    {
        protected Uri Url { get; set; }

        public SecuredJsonRequest(Uri url)
        {
            Url = url;
        }

        public dynamic DoPost(string jsonBody, string apiPublicKey, string apiSecretKey)
        {
            var webRequest = (HttpWebRequest)WebRequest.Create(Url);

            webRequest.Accept = "application/json";
            webRequest.ContentLength = jsonBody.Length;
            webRequest.ContentType = "application/json";
            webRequest.Method = "POST";

            // Uri.Query keeps its leading question mark. For a URL query ?a=1 and body {"k":"x"},
            // the loop builds ?a=1&k=x&, and the trailing ampersand is removed below.
            var queryToSign = Url.Query;
            if (Url.Query.Length > 0)
            {
                queryToSign += "&";
            }

            foreach (KeyValuePair<string, dynamic> pair in DynamicJson.Parse(jsonBody))
            {
                queryToSign += pair.Key + "=" + pair.Value + "&";
            }
            // Drops the final ampersand left by the loop or by the URL-query separator.
            queryToSign = queryToSign.Remove(queryToSign.Length - 1, 1);
            var authorizationValue = SecureCallSignature.GetCallSignature(apiPublicKey, apiSecretKey, webRequest.Method, Url.AbsolutePath, queryToSign);

            webRequest.Headers.Add("Authorization", authorizationValue);
            webRequest.Headers.Add("Key", apiPublicKey);

            using (var stream = webRequest.GetRequestStream())
            {
                var postData = Encoding.ASCII.GetBytes(jsonBody);
                stream.Write(postData, 0, postData.Length);
            }

            // The reply stream is fully parsed before the response is disposed.
            using (var response = webRequest.GetResponse())
            {
                return DynamicJson.Parse(response.GetResponseStream());
            }
        }
    }
}
