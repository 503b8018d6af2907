using System.Runtime.InteropServices;

namespace SHDocVw
{
	/// <summary>
	/// Base of IWebBrowser2; none of its members are called here.
	/// </summary>
	[TypeIdentifier, Guid("0002DF05-0000-0000-C000-000000000046"), ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWebBrowserApp : IWebBrowser
	{
	}
}
