/*
 * Editable headline, body text and WPF image for one screen.
 */
using System.Windows.Media;

namespace Identity.Product.UI.Interfaces
{
	public interface IContent
	{
		string Headline { get; set; }
		string BodyText { get; set; }
		ImageSource Image { get; set; }
	}
}
