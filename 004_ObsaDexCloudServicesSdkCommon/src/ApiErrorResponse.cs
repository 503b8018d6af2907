/*
 * Shape of an API error body: one message string.
 */
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Sdk.Common
{
    internal class ApiErrorResponse
    {
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
