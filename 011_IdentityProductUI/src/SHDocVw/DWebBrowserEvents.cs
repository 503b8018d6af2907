using System.Runtime.InteropServices;

namespace SHDocVw
{
	/// <summary>
	/// The browser's event source interface that DWebBrowserEvents_Event maps to .NET events.
	/// </summary>
	[TypeIdentifier, Guid("EAB22AC2-30C1-11CF-A7EB-0000C05BAE0B"), ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface DWebBrowserEvents
	{
	}
}
