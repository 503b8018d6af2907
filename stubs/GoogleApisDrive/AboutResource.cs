// Stand-in for the Google.Apis.Drive.v2 client (not served): the "about" resource (user name, quota).
using Google.Apis.Services;

namespace Google.Apis.Drive.v2
{
    public class AboutResource
    {
        private readonly IClientService _service;

        public AboutResource(IClientService service)
        {
            _service = service;
        }

        public virtual GetRequest Get()
        {
            return new GetRequest(_service);
        }

        public class GetRequest : DriveBaseServiceRequest<Data.About>
        {
            public GetRequest(IClientService service)
                : base(service)
            {
                InitParameters();
            }

            /// <summary>
            /// Only fields is registered here; the real about request also takes includeSubscribed,
            /// maxChangeIdCount and startChangeId.
            /// </summary>
            public override string MethodName { get { return "get"; } }
            public override string HttpMethod { get { return "GET"; } }
            public override string RestPath { get { return "about"; } }
        }
    }
}
