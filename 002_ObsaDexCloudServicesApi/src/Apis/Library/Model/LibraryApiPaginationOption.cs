namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// Which page of a listing to ask for; a value left unset lets the service choose.
    /// </summary>
    public class LibraryApiPaginationOption
    {
        public int? StartIndex { get; set; }
        public int? Take { get; set; }

        public static LibraryApiPaginationOption Default()
        {
            return new LibraryApiPaginationOption();
        }

        public bool HasStartIndex()
        {
            return StartIndex.HasValue;
        }

        public bool HasTakeValue()
        {
            return Take.HasValue;
        }
    }
}
