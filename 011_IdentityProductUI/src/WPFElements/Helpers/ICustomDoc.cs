using System.Runtime.InteropServices;

namespace WPFElements.Helpers
{
	/// <summary>
	/// Lets a host hand the browser document its own IDocHostUIHandler (mshtmhst.h).
	/// </summary>
	[ComImport, Guid("3050f3f0-98b5-11cf-bb82-00aa00bdce0b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ICustomDoc
	{
		void SetUIHandler(IDocHostUIHandler pUIHandler);
	}
}
