using System.Runtime.InteropServices;

namespace SHDocVw
{
	/// <summary>
	/// Base of IWebBrowser2; none of its members are called here.
	/// </summary>
	[TypeIdentifier, Guid("EAB22AC1-30C1-11CF-A7EB-0000C05BAE0B"), ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWebBrowser
	{
	}
}
