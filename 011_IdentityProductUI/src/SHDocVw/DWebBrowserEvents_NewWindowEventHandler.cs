using System.Runtime.InteropServices;

namespace SHDocVw
{
	/// <summary>
	/// Delegate for the COM NewWindow event; setting Processed to true through the ref parameter
	/// stops the browser from opening the window.
	/// </summary>
	[TypeIdentifier("eab22ac0-30c1-11cf-a7eb-0000c05bae0b", "SHDocVw.DWebBrowserEvents_NewWindowEventHandler")]
	public delegate void DWebBrowserEvents_NewWindowEventHandler([In, MarshalAs(UnmanagedType.BStr)] string URL, int Flags, [MarshalAs(UnmanagedType.BStr)] string TargetFrameName, [MarshalAs(UnmanagedType.Struct)] ref object PostData, [MarshalAs(UnmanagedType.BStr)] string Headers, [In, Out] ref bool Processed);
}
