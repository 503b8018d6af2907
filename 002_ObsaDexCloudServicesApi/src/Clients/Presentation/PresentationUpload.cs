/*
 * Stands for a created or fetched share whose media still has to be uploaded and published. The
 * constructor copies the share's ids, URL, title and privacy and keeps the media, storage and
 * share APIs it was given. Complete then uploads the files through storage, updates the share with
 * the new file id and privacy, and last posts media metadata linking the video, poster, sprite and
 * XMP ids.
 */
using System;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    public class PresentationUpload
    {
        private readonly IMediaApi _mediaApi;
        private readonly IStorageClient _storageClient;
        private readonly IShareApi _shareApi;

        public string FileId { get; private set; }
        public string PosterId { get; private set; }
        public string SpriteId { get; private set; }
        public string XmpId { get; private set; }
        public string FileUri { get; private set; }
        public string ShareHash { get; private set; }
        /// <summary>
        /// Title, Description and Privacy may be changed before Complete; Description starts null
        /// because the constructor does not set it.
        /// </summary>
        public string Title { get; set; }
        public string Description { get; set; }
        public string Privacy { get; set; }

        public PresentationUpload(ShareResponse share, IMediaApi mediaApi, IStorageClient storageClient, IShareApi shareApi)
        {
            FileId = share.FileId;
            FileUri = share.Url;
            ShareHash = share.Hash;
            Title = share.Title;
            Privacy = share.Privacy;

            _mediaApi = mediaApi;
            _storageClient = storageClient;
            _shareApi = shareApi;
        }

        public void Complete(string mediaPath)
        {
            Complete(mediaPath, null, null, null);
        }

        public void Complete(string mediaPath, string posterPath, string spritePath, string xmpPath)
        {
            // The required upload runs first, so an empty mediaPath throws ArgumentException
            // before anything is sent; storage errors from these uploads are not wrapped, and if
            // one fails the share is left unchanged.
            FileId = ValidateAndUploadRequiredFile(mediaPath);
            PosterId = ValidateAndUploadOptionalFile(posterPath);
            XmpId = ValidateAndUploadOptionalFile(xmpPath);
            SpriteId = ValidateAndUploadOptionalFile(spritePath);

            try
            {
                // FileId is now the id of the file just uploaded, replacing the one copied from
                // the share.
                var request = new UpdateShareRequest {FileId = FileId, Privacy = Privacy};
                _shareApi.UpdateShare(ShareHash, request);
            }
            catch (UpdateShareException ex)
            {
                throw new CompletePresentationFailedException(
                    string.Format("Share API call failed. Inner Exception Message: {0}", ex.Message), ex);
            }
            catch (Exception ex)
            {
                throw new CompletePresentationFailedException(
                    string.Format("Share API call request failed with unexpected exception. Inner Exception Message: {0}", ex.Message), ex);
            }

            {
                var request = new MediaInfo
                {
                    Title = Title,
                    Description = Description,
                    VideoId = FileId,
                    XmpId = XmpId,
                    PosterId = PosterId,
                    SpriteId = SpriteId
                };

                try
                {
                    // Only PostMediaException is wrapped; other exceptions from PostMedia
                    // propagate as they are, after the share has already been updated.
                    _mediaApi.PostMedia(request);
                }
                catch (PostMediaException ex)
                {
                    throw new CompletePresentationFailedException(
                        string.Format("PostMedia API call failed. Inner Exception Message: {0}", ex.Message), ex);
                }
            }
        }

        /// <summary>
        /// A null or empty path means no file, which leaves the matching id null in the media
        /// metadata.
        /// </summary>
        private string ValidateAndUploadOptionalFile(string filePath)
        {
            if (String.IsNullOrEmpty(filePath))
            {
                return null;
            }

            var response = _storageClient.Upload(filePath);
            return response.Id;
        }

        private string ValidateAndUploadRequiredFile(string filePath)
        {
            if (String.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("File is required", "filePath");
            }

            var response = _storageClient.Upload(filePath);
            return response.Id;
        }
    }
}
