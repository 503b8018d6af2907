// Stand-in for the Google.Apis.YouTube.v3 client (not served): the video categories of a region.
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;

namespace Google.Apis.YouTube.v3
{
    public class VideoCategoriesResource
    {
        private readonly IClientService _service;

        public VideoCategoriesResource(IClientService service)
        {
            _service = service;
        }

        public virtual ListRequest List(string part)
        {
            return new ListRequest(_service, part);
        }

        public class ListRequest : ClientServiceRequest<Data.VideoCategoryListResponse>
        {
            public ListRequest(IClientService service, string part)
                : base(service)
            {
                Part = part;
                InitParameters();
            }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }

            [RequestParameter("regionCode", RequestParameterType.Query)]
            public virtual string RegionCode { get; set; }

            [RequestParameter("hl", RequestParameterType.Query)]
            public virtual string Hl { get; set; }

            public override string MethodName { get { return "list"; } }
            public override string HttpMethod { get { return "GET"; } }
            public override string RestPath { get { return "videoCategories"; } }

            /// <summary>
            /// Only part, regionCode and hl are registered; the real request also takes id. The
            /// standard parameters such as fields are absent, because this request skips a YouTube
            /// base request.
            /// </summary>
            protected override void InitParameters()
            {
                base.InitParameters();
                foreach (string name in new[] { "part", "regionCode", "hl" })
                {
                    RequestParameters.Add(name, new Parameter { Name = name, ParameterType = "query", IsRequired = name == "part" });
                }
            }
        }
    }
}
