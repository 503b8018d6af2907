// Stand-in for the Google.Apis.Drive.v2 client (not served): the base of every Drive v2 request,
// with the partial-response "fields" parameter.
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;

namespace Google.Apis.Drive.v2
{
    public abstract class DriveBaseServiceRequest<TResponse> : ClientServiceRequest<TResponse>
    {
        protected DriveBaseServiceRequest(IClientService service)
            : base(service)
        {
        }

        [RequestParameter("fields", RequestParameterType.Query)]
        public virtual string Fields { get; set; }

        protected override void InitParameters()
        {
            base.InitParameters();
            AddParameter("fields", "query");
        }

        protected void AddParameter(string name, string type)
        {
            RequestParameters.Add(name, new Parameter { Name = name, ParameterType = type, IsRequired = type == "path" });
        }
    }
}
