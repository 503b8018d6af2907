// Stand-in for the Google.Apis.Drive.v2 client (not served): files and folders listed by query,
// read, created, and uploaded with the real resumable upload of Google.Apis.
using System.IO;
using Google.Apis.Services;
using Google.Apis.Upload;
using Google.Apis.Util;

namespace Google.Apis.Drive.v2
{
    /// <summary>
    /// This stub offers only list, get and two forms of insert; the real resource also updates,
    /// copies, trashes and deletes files.
    /// </summary>
    public class FilesResource
    {
        private readonly IClientService _service;

        public FilesResource(IClientService service)
        {
            _service = service;
        }

        public virtual ListRequest List()
        {
            return new ListRequest(_service);
        }

        public virtual GetRequest Get(string fileId)
        {
            return new GetRequest(_service, fileId);
        }

        public virtual InsertRequest Insert(Data.File body)
        {
            return new InsertRequest(_service, body);
        }

        public virtual InsertMediaUpload Insert(Data.File body, Stream stream, string contentType)
        {
            return new InsertMediaUpload(_service, body, stream, contentType);
        }

        public class ListRequest : DriveBaseServiceRequest<Data.FileList>
        {
            public ListRequest(IClientService service)
                : base(service)
            {
                InitParameters();
            }

            [RequestParameter("q", RequestParameterType.Query)]
            public virtual string Q { get; set; }

            [RequestParameter("pageToken", RequestParameterType.Query)]
            public virtual string PageToken { get; set; }

            public override string MethodName { get { return "list"; } }
            public override string HttpMethod { get { return "GET"; } }
            public override string RestPath { get { return "files"; } }

            /// <summary>
            /// The list request registers only q and pageToken besides fields; the real one also
            /// takes maxResults and orderBy.
            /// </summary>
            protected override void InitParameters()
            {
                base.InitParameters();
                AddParameter("q", "query");
                AddParameter("pageToken", "query");
            }
        }

        public class GetRequest : DriveBaseServiceRequest<Data.File>
        {
            public GetRequest(IClientService service, string fileId)
                : base(service)
            {
                FileId = fileId;
                InitParameters();
            }

            [RequestParameter("fileId", RequestParameterType.Path)]
            public virtual string FileId { get; private set; }

            public override string MethodName { get { return "get"; } }
            public override string HttpMethod { get { return "GET"; } }
            public override string RestPath { get { return "files/{fileId}"; } }

            protected override void InitParameters()
            {
                base.InitParameters();
                AddParameter("fileId", "path");
            }
        }

        public class InsertRequest : DriveBaseServiceRequest<Data.File>
        {
            private readonly Data.File _body;

            public InsertRequest(IClientService service, Data.File body)
                : base(service)
            {
                _body = body;
                InitParameters();
            }

            public override string MethodName { get { return "insert"; } }
            public override string HttpMethod { get { return "POST"; } }
            public override string RestPath { get { return "files"; } }

            protected override object GetBody()
            {
                return _body;
            }
        }

        /// <summary>
        /// No query parameters are declared on this upload, so fields cannot be set on it, unlike
        /// the real upload class.
        /// </summary>
        public class InsertMediaUpload : ResumableUpload<Data.File, Data.File>
        {
            public InsertMediaUpload(IClientService service, Data.File body, Stream stream, string contentType)
                : base(service, "/upload/drive/v2/files", "POST", stream, contentType)
            {
                Body = body;
            }
        }
    }
}
