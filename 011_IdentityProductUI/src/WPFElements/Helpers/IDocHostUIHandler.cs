/*
 * Declares the callbacks that the browser document makes on its host UI handler, so a managed
 * class can be handed over through ICustomDoc.SetUIHandler. PreserveSig keeps each HRESULT as the
 * int return value rather than turning failures into exceptions, which lets an implementer return
 * S_FALSE or E_NOTIMPL. The methods must stay in this order, because COM calls them by vtable
 * slot.
 */
using System;
using System.Runtime.InteropServices;

namespace WPFElements.Helpers
{
	/// <summary>
	/// The browser document's host UI callbacks (mshtmhst.h), in vtable order; pointers the
	/// handler does not read are passed as IntPtr.
	/// </summary>
	[ComImport, Guid("bd3f23c0-d43e-11cf-893b-00aa00bdce1a"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDocHostUIHandler
	{
		[PreserveSig] int ShowContextMenu(int dwID, IntPtr ppt, IntPtr pcmdtReserved, IntPtr pdispReserved);
		/// <summary>
		/// pInfo points to a DOCHOSTUIINFO structure that the handler fills in.
		/// </summary>
		[PreserveSig] int GetHostInfo(IntPtr pInfo);
		[PreserveSig] int ShowUI(int dwID, IntPtr pActiveObject, IntPtr pCommandTarget, IntPtr pFrame, IntPtr pDoc);
		[PreserveSig] int HideUI();
		[PreserveSig] int UpdateUI();
		[PreserveSig] int EnableModeless(int fEnable);
		[PreserveSig] int OnDocWindowActivate(int fActivate);
		[PreserveSig] int OnFrameWindowActivate(int fActivate);
		[PreserveSig] int ResizeBorder(IntPtr prcBorder, IntPtr pUIWindow, int fFrameWindow);
		[PreserveSig] int TranslateAccelerator(IntPtr lpMsg, ref Guid pguidCmdGroup, int nCmdID);
		[PreserveSig] int GetOptionKeyPath(IntPtr pchKey, int dw);
		[PreserveSig] int GetDropTarget(IntPtr pDropTarget, out IntPtr ppDropTarget);
		[PreserveSig] int GetExternal(out IntPtr ppDispatch);
		[PreserveSig] int TranslateUrl(int dwTranslate, IntPtr pchURLIn, out IntPtr ppchURLOut);
		[PreserveSig] int FilterDataObject(IntPtr pDO, out IntPtr ppDORet);
	}
}
