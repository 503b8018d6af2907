namespace SharedLibrary.Product.UI.Implementation
{
	/// <remarks>
	/// LanguageCode must be in sync with the UrlServer
	/// Google search UrlServer LanguageCode for correct format
	/// </remarks>
	public enum LanguageCode
	{
		/// <summary>
		/// Adding or reordering members needs a matching change on the UrlServer side.
		/// </summary>
		English,
		German,
		Japanese
	}
}
