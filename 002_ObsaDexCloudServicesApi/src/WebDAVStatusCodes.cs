using System.Net;

namespace ObsaDex.CloudServices.Api
{
    /// <summary>
    /// Some HTTP status codes are missing, they are defined here:
    /// http://stackoverflow.com/questions/6557455/where-are-quothttpstatuscoderangenotsatisfiablequot-and-quothttpstatuscoderequest
    /// </summary>
    public static class WebDAVStatusCodes
    {
        /// <summary>
        /// Codes that HttpStatusCode lacks in this framework, made by casting their numeric values.
        /// </summary>
        public static HttpStatusCode UnprocessableEntity = (HttpStatusCode)422;
        public static HttpStatusCode TooManyRequests = (HttpStatusCode)429;
    }
}
