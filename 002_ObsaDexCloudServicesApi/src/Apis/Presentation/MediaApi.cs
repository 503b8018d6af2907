/*
 * Sends a media item's descriptive data to the service. PostMedia copies fields from a MediaInfo
 * into a PostMediaRequest and posts it as JSON to the media resource for that video id. It throws
 * PostMediaException unless the service answers 200 OK.
 */
using RestSharp;
using System.Net;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class MediaApi : BaseApi, IMediaApi
    {
        /// <summary>
        /// Format string filled with MediaInfo.VideoId, so the id becomes the path segment;
        /// mediaInfo must not be null.
        /// </summary>
        private const string _mediaApiEndpoint = "media/{0}";

        public MediaApi(IOauth2AccessTokenProvider tokenProvider, ApiConfig config)
            : base(tokenProvider, config, "api/v1", needsAuth: true)
        {
        }

        public void PostMedia(MediaInfo mediaInfo)
        {
            RestRequest request = new RestRequest(string.Format(_mediaApiEndpoint, mediaInfo.VideoId), Method.POST);
            request.AddHeader("Accept", "application/json");
            request.RequestFormat = DataFormat.Json;
            request.JsonSerializer = new RestSharpDataContractJsonSerializer();

            // XmpId, PosterId and SpriteId are renamed to the XmpFileId, PosterFileId and
            // SpriteFileId fields the request type carries.
            var body = new PostMediaRequest
            {
                Thumbnails = mediaInfo.Thumbnails,
                Title = mediaInfo.Title,
                Description = mediaInfo.Description,
                Latitude = mediaInfo.Latitude,
                Longitude = mediaInfo.Longitude,
                IsReview = mediaInfo.IsReview,
                DateRecorded = mediaInfo.DateRecorded,
                Tags = mediaInfo.Tags,
                XmpFileId = mediaInfo.XmpId,
                PosterFileId = mediaInfo.PosterId,
                SpriteFileId = mediaInfo.SpriteId
            };
            request.AddBody(body);

            var response = RestClient.Execute(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                // The message holds both the status code name and the server's status description.
                throw new PostMediaException(string.Format("Server returned: {0} {1}", response.StatusCode.ToString(), response.StatusDescription));
            }

        }
    }
}
