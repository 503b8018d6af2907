/*
 * Attaches to a WPF WebBrowser. After each navigation it copies ScriptErrorsSuppressed and
 * AllowDragDrop onto the underlying ActiveX browser, and after each load it registers itself as
 * the document's UI handler. The browser then calls the IDocHostUIHandler methods. The
 * context-menu and host-info callbacks read the settings, and the rest return fixed HRESULTs.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace WPFElements.Helpers
{
	/// <summary>
	/// Hosts the UI of the browser inside a WPF WebBrowser: its context menu, scrollbars, script
	/// error dialogs and dropping onto it. The settings are applied on every navigation, so they
	/// may be changed after construction.
	/// </summary>
	public class WebBrowserHostUIHandler : IDocHostUIHandler
	{
		private const int S_OK = 0;
		/// <summary>
		/// S_FALSE lets the browser carry on with its own behaviour for that callback.
		/// </summary>
		private const int S_FALSE = 1;
		private const int E_NOTIMPL = unchecked((int)0x80004001);
		/// <summary>
		/// The DOCHOSTUIINFO flag that turns off the document's scrollbars.
		/// </summary>
		private const int DOCHOSTUIFLAG_SCROLL_NO = 0x8;

		public WebBrowserHostUIHandler(WebBrowser browser)
		{
			Browser = browser;
			Browser.Navigated += OnNavigated;
			Browser.LoadCompleted += OnLoadCompleted;
		}

		public WebBrowser Browser { get; private set; }

		public bool AllowDragDrop { get; set; }

		public bool IsWebBrowserContextMenuEnabled { get; set; }

		public bool ScriptErrorsSuppressed { get; set; }

		public bool ScrollbarsSuppressed { get; set; }

		private void OnNavigated(object sender, NavigationEventArgs e)
		{
			// Reaches the ActiveX browser through WebBrowser's non-public AxIWebBrowser2 property
			// by reflection; the as cast yields null if the value is not an IWebBrowser2.
			var axBrowser = typeof(WebBrowser)
				.GetProperty("AxIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic)
				.GetValue(Browser, null) as SHDocVw.IWebBrowser2;
			if (axBrowser != null)
			{
				// Silent set to true keeps script error dialogs from appearing.
				axBrowser.Silent = ScriptErrorsSuppressed;
				axBrowser.RegisterAsDropTarget = AllowDragDrop;
			}
		}

		private void OnLoadCompleted(object sender, NavigationEventArgs e)
		{
			// The as cast skips registration when there is no document or it lacks ICustomDoc.
			var document = Browser.Document as ICustomDoc;
			if (document != null)
			{
				// The handler is set on the document object, so each newly loaded document needs
				// it again.
				document.SetUIHandler(this);
			}
		}

		int IDocHostUIHandler.ShowContextMenu(int dwID, IntPtr ppt, IntPtr pcmdtReserved, IntPtr pdispReserved)
		{
			// S_OK tells the browser the host has shown the menu, so none appears.
			return IsWebBrowserContextMenuEnabled ? S_FALSE : S_OK;
		}

		int IDocHostUIHandler.GetHostInfo(IntPtr pInfo)
		{
			// DOCHOSTUIINFO: cbSize at offset 0, dwFlags at offset 4.
			Marshal.WriteInt32(pInfo, 4, ScrollbarsSuppressed ? DOCHOSTUIFLAG_SCROLL_NO : 0);
			return S_OK;
		}

		int IDocHostUIHandler.ShowUI(int dwID, IntPtr pActiveObject, IntPtr pCommandTarget, IntPtr pFrame, IntPtr pDoc)
		{
			// S_FALSE: the host shows no menus or toolbars of its own.
			return S_FALSE;
		}

		int IDocHostUIHandler.HideUI()
		{
			return S_OK;
		}

		int IDocHostUIHandler.UpdateUI()
		{
			return S_OK;
		}

		int IDocHostUIHandler.EnableModeless(int fEnable)
		{
			return S_OK;
		}

		int IDocHostUIHandler.OnDocWindowActivate(int fActivate)
		{
			return S_OK;
		}

		int IDocHostUIHandler.OnFrameWindowActivate(int fActivate)
		{
			return S_OK;
		}

		int IDocHostUIHandler.ResizeBorder(IntPtr prcBorder, IntPtr pUIWindow, int fFrameWindow)
		{
			return S_OK;
		}

		int IDocHostUIHandler.TranslateAccelerator(IntPtr lpMsg, ref Guid pguidCmdGroup, int nCmdID)
		{
			// S_FALSE leaves every keystroke to the browser.
			return S_FALSE;
		}

		int IDocHostUIHandler.GetOptionKeyPath(IntPtr pchKey, int dw)
		{
			return E_NOTIMPL;
		}

		int IDocHostUIHandler.GetDropTarget(IntPtr pDropTarget, out IntPtr ppDropTarget)
		{
			ppDropTarget = IntPtr.Zero;
			// E_NOTIMPL with a null out keeps the browser's own drop target.
			return E_NOTIMPL;
		}

		int IDocHostUIHandler.GetExternal(out IntPtr ppDispatch)
		{
			ppDispatch = IntPtr.Zero;
			// No external object is offered to page script.
			return E_NOTIMPL;
		}

		int IDocHostUIHandler.TranslateUrl(int dwTranslate, IntPtr pchURLIn, out IntPtr ppchURLOut)
		{
			ppchURLOut = IntPtr.Zero;
			// S_FALSE with a null out leaves each URL unchanged.
			return S_FALSE;
		}

		int IDocHostUIHandler.FilterDataObject(IntPtr pDO, out IntPtr ppDORet)
		{
			ppDORet = IntPtr.Zero;
			// The dragged or pasted data object is not replaced.
			return S_FALSE;
		}
	}
}
