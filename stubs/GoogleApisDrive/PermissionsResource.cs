// Stand-in for the Google.Apis.Drive.v2 client (not served): a file's permissions, listed and added.
using Google.Apis.Services;
using Google.Apis.Util;

namespace Google.Apis.Drive.v2
{
    /// <summary>
    /// Only list and insert exist in this stub; the real resource also gets, updates, patches and
    /// deletes permissions.
    /// </summary>
    public class PermissionsResource
    {
        private readonly IClientService _service;

        public PermissionsResource(IClientService service)
        {
            _service = service;
        }

        public virtual ListRequest List(string fileId)
        {
            return new ListRequest(_service, fileId);
        }

        public virtual InsertRequest Insert(Data.Permission body, string fileId)
        {
            return new InsertRequest(_service, body, fileId);
        }

        public class ListRequest : DriveBaseServiceRequest<Data.PermissionList>
        {
            public ListRequest(IClientService service, string fileId)
                : base(service)
            {
                FileId = fileId;
                InitParameters();
            }

            [RequestParameter("fileId", RequestParameterType.Path)]
            public virtual string FileId { get; private set; }

            public override string MethodName { get { return "list"; } }
            public override string HttpMethod { get { return "GET"; } }
            public override string RestPath { get { return "files/{fileId}/permissions"; } }

            protected override void InitParameters()
            {
                base.InitParameters();
                AddParameter("fileId", "path");
            }
        }

        public class InsertRequest : DriveBaseServiceRequest<Data.Permission>
        {
            private readonly Data.Permission _body;

            public InsertRequest(IClientService service, Data.Permission body, string fileId)
                : base(service)
            {
                _body = body;
                FileId = fileId;
                InitParameters();
            }

            [RequestParameter("fileId", RequestParameterType.Path)]
            public virtual string FileId { get; private set; }

            public override string MethodName { get { return "insert"; } }
            public override string HttpMethod { get { return "POST"; } }
            public override string RestPath { get { return "files/{fileId}/permissions"; } }

            protected override object GetBody()
            {
                return _body;
            }

            /// <summary>
            /// Insert registers only fileId and fields; the real request also takes
            /// sendNotificationEmails and emailMessage.
            /// </summary>
            protected override void InitParameters()
            {
                base.InitParameters();
                AddParameter("fileId", "path");
            }
        }
    }
}
