// Stand-in for the Google.Apis.YouTube.v3 client (not served): video upload with its metadata,
// through the real resumable upload of Google.Apis.
using System.IO;
using Google.Apis.Services;
using Google.Apis.Upload;
using Google.Apis.Util;

namespace Google.Apis.YouTube.v3
{
    /// <summary>
    /// Only upload is offered in this stub; the real resource also lists, updates, rates and
    /// deletes videos.
    /// </summary>
    public class VideosResource
    {
        private readonly IClientService _service;

        public VideosResource(IClientService service)
        {
            _service = service;
        }

        public virtual InsertMediaUpload Insert(Data.Video body, string part, Stream stream, string contentType)
        {
            return new InsertMediaUpload(_service, body, part, stream, contentType);
        }

        public class InsertMediaUpload : ResumableUpload<Data.Video, Data.Video>
        {
            public InsertMediaUpload(IClientService service, Data.Video body, string part, Stream stream, string contentType)
                : base(service, "/upload/youtube/v3/videos", "POST", stream, contentType)
            {
                Body = body;
                Part = part;
            }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }
        }
    }
}
