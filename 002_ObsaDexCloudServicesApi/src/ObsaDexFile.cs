/*
 * Holds a file's id together with the URL its content is served from.
 */
namespace ObsaDex.CloudServices.Api
{
    public class ObsaDexFile
    {
        public string Id { get; set; }

        public string ContentUrl { get; set; }
    }
}
