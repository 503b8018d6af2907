/*
 * Supplies screen content and help links, keyed by the two enums.
 */
using System;

namespace Identity.Product.UI.Interfaces
{
	public interface IContentProvider
	{
		IContent GetContent(ContentType contentType);
		Uri GetHelpLink(AssistanceType linkType);
	}
}
