/*
 * Declares late-bound IDispatch access to two extra browser-control properties.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace SHDocVw
{
	[DefaultMember("Name"), TypeIdentifier, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IWebBrowser2 : IWebBrowserApp, IWebBrowser
	{
		bool Silent
		{
			// The getter and setter share one DispId because COM treats them as a single property.
			[DispId(0x227)]
			get;
			[DispId(0x227)][param: In]
			set;
		}

		bool RegisterAsDropTarget
		{
			[DispId(0x228)]
			get;
			[DispId(0x228)][param: In]
			set;
		}
	}
}
