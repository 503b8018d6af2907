// Stands in for the Win32, MFC and host-window declarations of the native editor (windows.h, afxwin.h
// and the editor's own window classes): opaque structs passed by pointer.

public struct HWND__ { }
public struct HBITMAP__ { }
public struct tagMSG { }
public struct tagRECT { }
public struct _GUID { }
public struct _EXCEPTION_POINTERS { }
public struct _RTL_CRITICAL_SECTION { }
public struct _s__ThrowInfo { }
public struct AFX_MSGMAP { }
public struct CWinThread { }
public struct CWnd { }
public struct ContainerWnd { }
public struct WPFTimeline { }
public struct WPFNuevoPage { }
public struct IWPFNuevoPage
{
    public struct InitNuevoPageArgs { }
}
