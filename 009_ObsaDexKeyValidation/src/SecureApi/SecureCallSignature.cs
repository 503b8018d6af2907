using System;
using System.Security.Cryptography;
using System.Text;

namespace ObsaDex.CloudServices.SecureApi
{
    /// <summary>
    /// Signs a call with the secret key, so the server can tell that the holder of the public key
    /// made it and that its method, path and query were not changed.
    /// </summary>
    public static class SecureCallSignature
    {
        /// <summary>
        /// Base64 of an HMAC-SHA256, keyed by the secret key, over the public key, upper-case
        /// method, path and query, one a line.
        /// </summary>
        public static string GetCallSignature(string publicKey, string secretKey, string method, string path, string query)
        {
            var signed = string.Join("\n", publicKey, method.ToUpperInvariant(), path, query);
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secretKey)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(signed)));
            }
        }
    }
}
