/*
 * Holds the public redirect address as a compile-time constant.
 */
namespace Identity.Product.UI
{
	public static class Constants
	{
		public const string RedirectUrl = "http://www.identity-product-sdk-win.foo/";
	}
}
