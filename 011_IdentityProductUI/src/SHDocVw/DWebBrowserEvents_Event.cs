/*
 * Maps the browser's COM event source onto .NET events, so handlers attach with += instead of
 * implementing a sink.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw
{
	[ComEventInterface(typeof(DWebBrowserEvents), typeof(DWebBrowserEvents)), TypeIdentifier("eab22ac0-30c1-11cf-a7eb-0000c05bae0b", "SHDocVw.DWebBrowserEvents_Event")]
	public interface DWebBrowserEvents_Event
	{
		event DWebBrowserEvents_BeforeNavigateEventHandler BeforeNavigate;
		event DWebBrowserEvents_NewWindowEventHandler NewWindow;
	}
}
