/*
 * Settings the UI reads: the language, the header color, whether to show progress windows, and
 * file extension filters.
 */
using System.Collections.Generic;

namespace SharedLibrary.Product.UI.Interfaces
{
	public interface IUiConfiguration
	{
		Implementation.LanguageCode LanguageCode { get; set; }
		System.Windows.Media.Color HeaderColor { get; set; }
		bool ShowProgressWindows { get; set; }
		List<string> FileExtensionFilters { get; set; }
	}
}
