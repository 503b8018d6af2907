/*
 * COM event handler the embedded browser raises before it navigates.
 */
using System;
using System.Runtime.InteropServices;

namespace SHDocVw
{
	/// <summary>
	/// The handler can set the by-reference Cancel to true to stop the pending navigation.
	/// </summary>
	[TypeIdentifier("eab22ac0-30c1-11cf-a7eb-0000c05bae0b", "SHDocVw.DWebBrowserEvents_BeforeNavigateEventHandler")]
	public delegate void DWebBrowserEvents_BeforeNavigateEventHandler([In, MarshalAs(UnmanagedType.BStr)] string URL, int Flags, [MarshalAs(UnmanagedType.BStr)] string TargetFrameName, [MarshalAs(UnmanagedType.Struct)] ref object PostData, [MarshalAs(UnmanagedType.BStr)] string Headers, [In, Out] ref bool Cancel);
}
