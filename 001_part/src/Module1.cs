/*
 * Bridges native window and runtime code to managed services, and manages module start-up and
 * shutdown for the current application domain. Native callers reach WPF hosting through the
 * WPFNuevoPage, WPFTimeline and ContainerWnd helpers, which read window pointers at fixed offsets
 * in native structs. Native callers reach the Google Drive and YouTube wrappers through integer
 * handles: each handle is a native heap cell holding a random key into a static managed map. Load
 * and unload run through Initialize, DomainUnload and Cleanup, which share appDomainCount and a
 * GC-rooted failure message. The exit lists and their lock are also shared: _initatexit_m or
 * _initatexit_app_domain must take a lock reference before _atexit_helper can append to a list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using CrtImplementationDetails;
using ObsaDex.SelnozoStudio.Editor;

internal partial class Module1
{
    /// <summary>
    /// Set to 1 by the Interlocked.Exchange in DomainUnload, so the unload work runs at most once
    /// until ResetUninitialized sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int uninitialized;

    [FixedAddressValueType]
    internal static Progress.State initializedVtables;

    [FixedAddressValueType]
    internal static bool initializedFlag;

    [FixedAddressValueType]
    internal static Progress.State initializedNative;

    /// <summary>
    /// While this is 0, DomainUnload returns at once and does no cleanup; ResetCctorInitialized
    /// sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int cctorInitialized;

    [FixedAddressValueType]
    internal static Progress.State initializedPerProcess;

    [FixedAddressValueType]
    internal static Progress.State initializedPerAppDomain;

    /// <summary>
    /// Holds a GCHandle to the lock object as a raw pointer; null means no lock exists, which makes
    /// TryEnterLock and TryExitLock return false without touching a monitor.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* lockHandle;

    /// <summary>
    /// Begin and end of the per-domain exit list, stored in EncodePointer form; code must pass them
    /// through DecodePointer before using them as addresses.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Capacity of the per-domain exit list counted in 4-byte slots, not bytes;
    /// _initatexit_app_domain sets it to 32, matching its 128-byte allocation.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Count of InitializeLock calls not yet matched by UninitializeLock; when it returns to 0,
    /// ReleaseLockReference frees the lock handle.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockRefCount;

    /// <summary>
    /// Pairs with EncodePointer; _atexit_helper decodes the stored list bounds before use and
    /// re-encodes them after appending.
    /// </summary>
    [DllImport("KERNEL32.dll")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* Ptr);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    [DllImport("KERNEL32.dll")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* EncodePointer(void* Ptr);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [STAThread]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint _wWinMainCRTStartup();

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CString* CStringConstruct(ATL.CString* p0);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CStringDestruct(ATL.CString* p0);

    /// <summary>
    /// Native allocator used for the 4-byte handle cells handed out by GoogleDriveCreate,
    /// GoogleDriveItemIteratorCreate and YouTubeCreate; the matching Free functions release those
    /// cells with delete.
    /// </summary>
    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??2@YAPAXI@Z", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(uint p0);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWnd* CWndConstruct(CWnd* p0);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CWndMoveWindow(
        CWnd* p0,
        int p1,
        int p2,
        int p3,
        int p4,
        int p5
    );

    [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetWindowRect(HWND__* p0, tagRECT* p1);

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* p0);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWinThread* AfxGetThread();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SwapDoubles(double* p0, double* p1);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "??3@YAXPAX@Z", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);

    [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HWND__* SetFocus(HWND__* p0);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeBlock(void* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetPresentParameters(HWND__* p0, SOLVOFENUtl._DWM_PRESENT_PARAMETERS* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CStringGetLength(ATL.CString* p0);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowMemoryException();

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.basic_string<
        sbyte,
        std.char_traits<sbyte>,
        std.allocator<sbyte>
    >* CStringToStdString(
        std.basic_string<sbyte, std.char_traits<sbyte>, std.allocator<sbyte>>* p0,
        ATL.CString* p1
    );

    [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SendMessageW(HWND__* p0, uint p1, uint p2, int p3);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, uint p2);

    [DllImport("gdiplus.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Gdiplus.Status GdipClonePath(Gdiplus.GpPath* p0, Gdiplus.GpPath** p1);

    [DllImport("MSVCP100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ThrowLengthError(sbyte* p0);

    [DllImport("MSVCP100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ThrowOutOfRange(sbyte* p0);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.exception* ExceptionConstruct(std.exception* p0, std.exception* p1);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.exception* ExceptionConstruct(std.exception* p0, sbyte** p1);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ExceptionDestruct(std.exception* p0);

    [DllImport("MSVCP100.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ContainerOrphanAll(std._Container_base0* p0);

    [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HWND__* GetNextDlgTabItem(HWND__* p0, HWND__* p1, int p2);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWnd* CWndFromHandle(HWND__* p0);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CWndQuery(CWnd* p0);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CWndShowWindow(CWnd* p0, int p1);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CWndPreTranslateMessage(CWnd* p0, tagMSG* p1);

    [DllImport("mfc100u.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CWndDestruct(CWnd* p0);

    [DllImport("CSMediaLib.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CSMediaLib.RationalTime* RationalTimeAssign(
        CSMediaLib.RationalTime* p0,
        CSMediaLib.RationalTime* p1
    );

    [DllImport("CSMediaLib.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CSMediaLib.RationalTime* RationalTimeAssign(
        CSMediaLib.RationalTime* p0,
        long* p1
    );

    [DllImport("CSMediaLib.dll", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CSObjectDestruct(CSMediaLib.CSObject* p0);

    [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int PostMessageW(HWND__* p0, uint p1, uint p2, int p3);

    [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern short GetKeyState(int p0);

    [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HWND__* GetFocus();

    [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HWND__* GetAncestor(HWND__* p0, uint p1);

    [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int IsWindow(HWND__* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?terminate@@YAXXZ", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    /// <summary>
    /// Frees p through the native delete import, so p must come from the matching native allocator.
    /// </summary>
    internal static unsafe void ScalarDelete(void* p) { delete(p); }

    internal static unsafe void RegisterAtExitFirst() { _atexit_m(&ml); }

    /// <summary>
    /// Runs the std.exception base destructor on the object; p is treated as a pointer to that
    /// base.
    /// </summary>
    internal static unsafe void BadWeakPtrDestruct(boost.bad_weak_ptr* p) { ExceptionDestruct((std.exception*)p); }

    internal static unsafe void RuntimeErrorDestruct(std.runtime_error* p) { ExceptionDestruct((std.exception*)p); }

    /// <summary>
    /// Builds a map holding one entry, the enum's default value, mapped to the fixed numeric value
    /// below.
    /// </summary>
    internal static Dictionary<NativeMethods.MainframeCommand, nint> CreateMainframeCommandMap() {
        var r = new Dictionary<NativeMethods.MainframeCommand, nint>();
        var i = (nint)34066;
        r.Add(default(NativeMethods.MainframeCommand), i);
        return r;
    }

    internal static unsafe void WPFTimelineSetup(WPFTimeline* p) {
        nc(p);
        nd(p);
        ne(p);
    }

    /// <summary>
    /// Reads the 32-bit value at byte offset 8 of the timeline struct as a window handle and gives
    /// that window keyboard focus.
    /// </summary>
    internal static unsafe void WPFTimelineSetFocus(WPFTimeline* p) { SetFocus((HWND__*)(*(int*)((nint)p + 8))); }

    /// <summary>
    /// Resets a native narrow string to empty using the standard small-buffer layout: bytes 0 to 15
    /// are either inline characters or a heap pointer, offset 16 is the length and offset 20 is the
    /// capacity.
    /// </summary>
    internal static unsafe void StringTidy(std.basic_string<sbyte, std.char_traits<sbyte>, std.allocator<sbyte>>* p)
    {
        // A capacity of 16 or more means the characters live on the heap and the first field is
        // the pointer to free; a capacity of 15 means they are inline and nothing is freed.
        if (16u <= (uint)(*(int*)((nint)p + 20))) { delete(*(void**)p); }

        *(int*)((nint)p + 20) = 15;
        *(int*)((nint)p + 16) = 0;
        *(sbyte*)p = 0;
    }

    /// <summary>
    /// Runs the CSObject base destructor on the color object.
    /// </summary>
    internal static unsafe void ColorDestruct(CSMediaLib.Color* p) { CSObjectDestruct((CSMediaLib.CSObject*)p); }

    internal static unsafe void RegisterAtExitSecond() { _atexit_m(&ny); }

    /// <summary>
    /// Ignores p and returns the class-wide message map, so every ContainerWnd instance shares one
    /// map.
    /// </summary>
    internal static unsafe AFX_MSGMAP* ContainerWndGetMessageMap(ContainerWnd* p) { return ContainerWndGetThisMessageMap(); }

    /// <summary>
    /// Moves keyboard focus from native tabbing into the shared WPF HwndSource; p is not used, so
    /// the result depends only on NuevoGlobals.
    /// </summary>
    internal static unsafe int ContainerWndTabInto(ContainerWnd* p, int shiftDirection)
    {
        HwndSource hwndSource = NuevoGlobals.HwndSource;
        // A direction of 0 or more enters at the first focusable element and a negative one at the
        // last; for example, a Shift+Tab caller passing -1 lands on the last element.
        FocusNavigationDirection direction = shiftDirection >= 0
            ? FocusNavigationDirection.First
            : FocusNavigationDirection.Last;
        // Returns 1 when WPF accepted focus and 0 otherwise, the integer form native callers test
        // as a BOOL.
        return ((IKeyboardInputSink)hwndSource).TabInto(
                   new TraversalRequest(direction)
               )
            ? 1
            : 0;
    }

    /// <summary>
    /// Must run before any other NuevoGate use, because it replaces NuevoGlobals.NuevoGate with a
    /// new gate and makes its UI the HwndSource root.
    /// </summary>
    internal static unsafe void WPFNuevoPageInitialize(WPFNuevoPage* p, IWPFNuevoPage.InitNuevoPageArgs* args)
    {
        NuevoGlobals.NuevoGate = new EditorInterop.NuevoGate();
        FrameworkElement nuevoUI = NuevoGlobals.NuevoGate.nuevoUI;
        NuevoGlobals.HwndSource.RootVisual = nuevoUI;
        // The args struct is read as three consecutive 32-bit pointers: the config updater at
        // offset 0, the MP4 constraints at 4 and the reporter at 8.
        NuevoGlobals.NuevoGate.SetNuevoConfigUpdater((void*)*(int*)args);
        NuevoGlobals.NuevoGate.SetMP4Constraints((void*)*(int*)((nint)args + 4));
        EditorMediaLib.NuevoReporter* reporter = (EditorMediaLib.NuevoReporter*)(*(int*)((nint)args + 8));
        NuevoGlobals.NuevoGate.SetReporter((void*)reporter);
    }

    internal static unsafe void WPFNuevoPageShowWindow(WPFNuevoPage* p, int nCmdShow)
    {
        // Offset 8 of the page struct holds its window pointer; the page helpers below read the
        // same slot as a CWnd or as a ContainerWnd.
        CWnd* pWnd = (CWnd*)(*(int*)((nint)p + 8));
        CWndShowWindow(pWnd, nCmdShow);
    }

    /// <summary>
    /// Gives the page's container window the first look at a message; the return value is passed
    /// back unchanged to the native caller.
    /// </summary>
    internal static unsafe int WPFNuevoPagePreTranslateMessage(WPFNuevoPage* p, tagMSG* pMsg)
    {
        ContainerWnd* pWnd = (ContainerWnd*)(*(int*)((nint)p + 8));
        return ContainerWndPreTranslateMessage(pWnd, pMsg);
    }

    /// <summary>
    /// Delegates to ContainerWndTabInto, so the focus result depends on the shared HwndSource
    /// rather than on this page.
    /// </summary>
    internal static unsafe int WPFNuevoPageTabInto(WPFNuevoPage* p, int shiftDirection)
    {
        ContainerWnd* pWnd = (ContainerWnd*)(*(int*)((nint)p + 8));
        return ContainerWndTabInto(pWnd, shiftDirection);
    }

    /// <summary>
    /// Appends one pointer to a native vector laid out as first at offset 0, last at 4, end of
    /// capacity at 8 and the allocator at 12; each element is 4 bytes.
    /// </summary>
    internal static unsafe void VectorPushBack(std.ContainerWndPtrVector* p, ContainerWnd** _Val)
    {
        var last = (uint)(*(int*)((nint)p + 4));
        // This checks whether _Val points into the vector's own storage. A reallocation by
        // ContainerWndPtrVectorReserve would leave such a pointer dangling, so it is turned into
        // an index first.
        if ((uint)(*(int*)p) <= (nuint)(nint)_Val && (nuint)(nint)_Val < last)
        {
            // Turns the address into an element index; for example, first at 0x1000 and _Val at
            // 0x1008 give index 2.
            uint index = (uint)(((nint)_Val - *(int*)p) >> 2);
            // When last equals the capacity end the vector is full and one more slot is reserved
            // before the write.
            if ((int)last == *(int*)((nint)p + 8)) { ContainerWndPtrVectorReserve(p, 1u); }

            // The source is re-read as base plus index*4 because ContainerWndPtrVectorReserve may
            // have moved the buffer.
            ConstructElement((std.ContainerWndPtrAllocator*)((nint)p + 12),
                             (ContainerWnd**)(*(int*)((nint)p + 4)),
                             (ContainerWnd**)((int)(index * 4u) + *(int*)p));
            *(int*)((nint)p + 4) = *(int*)((nint)p + 4) + 4;
        } else
        {
            // _Val points outside the vector, so a reallocation cannot invalidate it and it is
            // copied directly.
            if ((int)last == *(int*)((nint)p + 8)) { ContainerWndPtrVectorReserve(p, 1u); }

            // Writes the new element at the old last position; last then advances by 4 bytes, one
            // element.
            ConstructCopy((std.ContainerWndPtrAllocator*)((nint)p + 12),
                          (ContainerWnd**)(*(int*)((nint)p + 4)), _Val);
            *(int*)((nint)p + 4) = *(int*)((nint)p + 4) + 4;
        }
    }

    /// <summary>
    /// The count argument is ignored because the whole block is freed at once through delete.
    /// </summary>
    internal static unsafe void Deallocate(std.ContainerWndPtrAllocator* p, ContainerWnd** _Ptr, uint count) { delete((void*)_Ptr); }

    /// <summary>
    /// Copies one 4-byte pointer into the slot at _Pdest; a null destination is a no-op that still
    /// counts as constructed, so the finally block does nothing.
    /// </summary>
    internal static unsafe void ConstructElement(std.ContainerWndPtrAllocator* _Alval, ContainerWnd** _Pdest, ContainerWnd** _Src)
    {
        ContainerWnd** ptr = _Pdest;
        var   constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }

            *(int*)_Pdest = *(int*)_Src;
            constructed   = true;
        }
        finally
        {
            // Runs only if the copy threw before constructed was set, and hands the slot to the
            // two-argument delete.
            if (!constructed) { delete((void*)ptr, (void*)_Pdest); }
        }
    }

    /// <summary>
    /// Behaves like ConstructElement: it copies one 4-byte pointer and skips a null destination.
    /// </summary>
    internal static unsafe void ConstructCopy(std.ContainerWndPtrAllocator* _Alval, ContainerWnd** _Pdest, ContainerWnd** _Src)
    {
        void* place = (void*)_Pdest;
        ContainerWnd** ptr = _Pdest;
        var   constructed = false;
        try
        {
            if (_Pdest == null)
            {
                constructed = true;
                return;
            }

            *(int*)_Pdest = *(int*)_Src;
            constructed   = true;
        }
        finally
        {
            if (!constructed) { delete((void*)ptr, place); }
        }
    }

    /// <summary>
    /// Copies the pointer range [_First, _Last) to _Ptr and returns the address one past the last
    /// copied element.
    /// </summary>
    internal static unsafe ContainerWnd** MoveElements(std.ContainerWndPtrVector* p, ContainerWnd** _First, ContainerWnd** _Last, ContainerWnd** _Ptr)
    {
        // Turns the byte distance into a whole number of 4-byte elements and back to bytes; for
        // example, a distance of 10 bytes becomes 8.
        uint num = (uint)((((nint)_Last - (nint)_First) >> 2) * 4);
        // memmove is used because the source and destination ranges may overlap inside the same
        // buffer.
        return (ContainerWnd**)((nint)memmove((void*)_Ptr, (void*)_First, num) + (int)num);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        // When the DllMain reason is uint.MaxValue, managed code is reported as allowed to run.
        if (__native_dllmain_reason == uint.MaxValue) { return true; }

        // Any reason recorded in __native_vcclrit_reason other than uint.MaxValue also allows
        // managed code.
        if (__native_vcclrit_reason != uint.MaxValue) { return true; }

        // Otherwise managed code is refused only for reasons 1 and 0, the Windows DLL
        // process-attach and process-detach notifications.
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Keeps both failures: innerException is the original load error and nestedException is the
    /// error raised while cleaning up after it.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException(
            "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n",
            innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Copies a Win32 GUID field by field: a 4-byte Data1 at offset 0, two 2-byte fields at 4 and
    /// 6, then eight single bytes from 8 to 15.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe Guid ToGuid(_GUID* guid)
    {
        return new Guid((uint)(*(int*)guid), *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6),
                        *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9),
                        *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11),
                        *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13),
                        *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
    }

    /// <summary>
    /// Ignores the cookie and always reports success with 0.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe int KeepAliveCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Initialization is still needed if a per-process stage exists and has not run, or if a native
    /// stage exists, has not run and native start-up has not begun (state 0).
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        return (HasPerProcessStage() && !perProcessStageDone) || (HasNativeStage() && !nativeStageDone && (int)__native_startup_state == 0);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetIsInitialized()
    {
        return moduleInitialized;
    }

    /// <summary>
    /// The Reset methods below return their flag or progress field to its zero or default value,
    /// which makes later code treat that stage as never started.
    /// </summary>
    internal static void ResetCctorInitialized()
    {
        cctorInitialized = 0;
    }

    internal static void ResetUninitialized()
    {
        uninitialized = 0;
    }

    internal static void ResetInitializedFlag()
    {
        initializedFlag = false;
    }

    internal static void ResetInitializedPerProcess()
    {
        initializedPerProcess = default(Progress.State);
    }

    internal static void ResetInitializedNative()
    {
        initializedNative = default(Progress.State);
    }

    internal static void ResetInitializedPerAppDomain()
    {
        initializedPerAppDomain = default(Progress.State);
    }

    internal static void ResetInitializedVtables()
    {
        initializedVtables = default(Progress.State);
    }

    /// <summary>
    /// The message is stored before the native step, so a failure inside
    /// InitializeDefaultDomainNative is reported with this text by Initialize's catch.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* p)
    {
        GCRootAssign((GCRootString*)p, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultDomainNative();
    }

    /// <summary>
    /// Stores its own failure message first, then hooks DomainUnload to the module uninitializer so
    /// unload cleanup runs later.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void InitializeUninitializer(LanguageSupport* p)
    {
        GCRootAssign((GCRootString*)p, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(DomainUnload));
    }

    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Undoes the start-up stages in reverse: it runs the exit callbacks, then clears the
    /// per-process flag and tears down native state only if this module started it.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int ExitCallback(void* cookie)
    {
        _exit_callback();
        perProcessStageDone = false;
        if (nativeStartedHere)
        {
            // _cexit runs the runtime's exit-time cleanup without ending the process, so the
            // startup state can then be reset for a later start.
            _cexit();
            __native_startup_state = default(__enative_startup_state);
            nativeStartedHere = false;
        }

        nativeStageDone = false;
        return 0;
    }

    /// <summary>
    /// Unload handler registered by InitializeUninitializer; the two early returns make it act only
    /// after the static constructor has run, and only once.
    /// </summary>
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static void DomainUnload(object source, EventArgs arguments)
    {
        bool   flag   = cctorInitialized == 0;
        if(flag) { return; }

        // Exchange returns the old value, so the first caller sees 0 and continues while any later
        // or concurrent caller sees 1 and stops.
        var flag2 = Interlocked.Exchange(ref uninitialized, 1) != 0;
        if (flag2) { return; }

        // Only the last user of the shared count (appDomainCount) runs the final process-level cleanup in RunProcessCleanup.
        var unloadThread   = Interlocked.Decrement(ref appDomainCount) == 0;
        // App-domain exit callbacks run for every unloading domain, while process cleanup follows
        // only for the one that brought the count to zero.
        RunAppExitCallback();
        if (unloadThread) { RunProcessCleanup(); }
    }

    /// <summary>
    /// Rolls back the appDomainCount increment made by a failed Initialize; an exception raised
    /// during that rollback is wrapped together with the original one.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static unsafe void Cleanup(LanguageSupport* p, Exception innerException)
    {
        try
        {
            bool flag = Interlocked.Decrement(ref appDomainCount) == 0;
            RunAppExitCallback();
            if (flag) { RunProcessCleanup(); }
        }
        catch (Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
    }

    /// <summary>
    /// A LanguageSupport value is used only through its first field, a GC root holding the current
    /// failure message.
    /// </summary>
    [SecurityCritical]
    internal static unsafe LanguageSupport* LanguageSupportConstruct(LanguageSupport* p)
    {
        GCRootConstruct((GCRootString*)p);
        return p;
    }

    [SecurityCritical]
    internal static unsafe void LanguageSupportDestruct(LanguageSupport* p)
    {
        GCRootDestruct((GCRootString*)p);
    }

    /// <summary>
    /// Counts this domain in appDomainCount and runs language support start-up; on failure it
    /// undoes the count and throws a ModuleLoadException with the stage message.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static unsafe void Initialize(LanguageSupport* p)
    {
        bool flag = false;
        // The constrained region makes the runtime prepare the finally block in advance, so the
        // increment and the flag below are not split by an asynchronous abort.
        RuntimeHelpers.PrepareConstrainedRegions();

        try
        {
            // This generic message is used unless a later stage, such as
            // InitializeDefaultAppDomain, replaces it before failing.
            GCRootAssign((GCRootString*)p, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // Placed in a finally so that flag is true exactly when the count was raised,
                // keeping Cleanup's decrement balanced.
                Interlocked.Increment(ref appDomainCount);
                flag = true;
            }

            InitializeLanguageSupport(p);
        }
        catch (Exception innerException)
        {
            // Cleanup runs only after a successful increment; if Cleanup itself throws,
            // ThrowNestedModuleLoadException replaces the load exception.
            if (flag) { Cleanup(p, innerException); }

            // Reads back the message of the stage that was running when the failure happened.
            ThrowModuleLoadException(GCRootGetString((GCRootString*)p), innerException);
        }
    }

    /// <summary>
    /// Allocates a GCHandle with no target and stores it as a 32-bit value in the first field of
    /// the root; the Assign, GetString and Destruct methods read the same field.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe GCRootString* GCRootConstruct(GCRootString* p)
    {
        IntPtr handle = (IntPtr)GCHandle.Alloc(null);
        *(int*)p = (int)handle.ToPointer();
        return p;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void GCRootDestruct(GCRootString* p)
    {
        // Frees the handle and zeroes the field, so the root cannot be used again unless
        // GCRootConstruct runs again.
        GCHandle handle = (GCHandle)new IntPtr(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe GCRootString* GCRootAssign(GCRootString* p, string t)
    {
        // Replaces the handle's target; the previous string is no longer referenced through this
        // root.
        GCHandle handle = (GCHandle)new IntPtr(*(int*)p);
        handle.Target = t;
        return p;
    }

    [SecuritySafeCritical]
    internal static unsafe string GCRootGetString(GCRootString* p)
    {
        // The target is cast to string, so the root must hold a string or null.
        return (string)((GCHandle)new IntPtr(*(int*)p)).Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ValueType GetLockObjectHandle()
    {
        // Returns the GCHandle boxed as a ValueType, or null when no lock handle has been stored.
        if (lockHandle != null) { return (ValueType)GCHandle.FromIntPtr(new IntPtr(lockHandle)); }

        return null;
    }

    /// <summary>
    /// Clears the stored handle before passing the new object to SetLockObjectHandle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void SetLockObject(object value) { lockHandle = null; SetLockObjectHandle(value); }

    [SecuritySafeCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockCreated()
    {
        return GetLockObject() != null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void AddLockReference()
    {
        // The first reference creates the lock object and restarts the count. For example, two Add
        // calls and then two Release calls free it once through FreeLockObjectHandle.
        if (!IsLockCreated())
        {
            SetLockObject(new object());
            lockRefCount = 0;
        }

        lockRefCount++;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        // Each release undoes one AddLockReference; the lock object's handle is freed only when
        // the count reaches 0.
        lockRefCount--;
        if (lockRefCount == 0) { FreeLockObjectHandle(); }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        // GetLockObject must return a live object here; use TryEnterLock when the lock may not
        // exist.
        Monitor.Enter(GetLockObject());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(GetLockObject());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        var result = false;
        // When no lock exists, the method returns false without entering, and callers such as
        // _atexit_helper skip their work.
        if (IsLockCreated())
        {
            EnterLock();
            result = true;
        }

        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        var result = false;
        if (IsLockCreated())
        {
            ExitLock();
            result = true;
        }

        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        // Adds a reference and reports whether a lock object now exists; every successful call
        // needs a matching UninitializeLock.
        AddLockReference();
        return IsLockCreated();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void UninitializeLock()
    {
        ReleaseLockReference();
    }

    /// <summary>
    /// Appends func to an exit list given by pointers to its encoded begin and end and its slot
    /// count; it returns 0 on success and -1 when func is null, no lock exists or memory runs out.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int _atexit_helper(delegate*<void> func,
                                              uint*          __pexit_list_size,
                                              delegate*<void>** __ponexitend_e,
                                              delegate*<void>** __ponexitbegin_e)
    {
        delegate*<void> registered = null;
        if (func == null) { return -1; }

        if (TryEnterLock())
        {
            try
            {
                try
                {
                    // The stored bounds are encoded, so they are decoded before any address
                    // arithmetic.
                    var begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
                    var end   = (delegate*<void>*)DecodePointer(*__ponexitend_e);
                    // used is the filled part of the list in bytes; shifted right by 2 it gives
                    // the number of 4-byte entries.
                    var used  = (int)((nint)end - (nint)begin);
                    // True when every slot is taken; for example, 32 entries in a list of 32 slots
                    // make 31 < 32 and force growth.
                    if (*__pexit_list_size - 1 < (uint)used >> 2)
                    {
                        try
                        {
                            // The list grows by its current size in bytes, capped at 2048; for
                            // example, 32 slots take 128 bytes and grow to 256.
                            uint currentBytes = *__pexit_list_size * 4;
                            uint growth = currentBytes < 2048u ? currentBytes : 2048u;

                            // The block may move, so end is rebuilt from the new base plus the
                            // saved byte offset rather than kept from the old address.
                            IntPtr block = Marshal.ReAllocHGlobal(new IntPtr((void*)begin),
                                                                  new IntPtr((int)(currentBytes + growth)));
                            end   = (delegate*<void>*)((nint)block.ToPointer() + used);
                            begin = (delegate*<void>*)block.ToPointer();

                            // Adds the same amount in slots, capped at 512, which matches the
                            // 2048-byte cap: 32 slots become 64, and 1024 slots become 1536.
                            uint size = *__pexit_list_size;
                            *__pexit_list_size = size + (512u < size ? 512u : size);
                        }
                        catch (OutOfMemoryException)
                        {
                            // When the larger request fails, the list retries with room for only 2
                            // more slots (8 bytes).
                            IntPtr block = Marshal.ReAllocHGlobal(new IntPtr((void*)begin),
                                                                  new IntPtr((int)(*__pexit_list_size * 4 + 8)));
                            // Rebases end onto the new block by keeping its distance from the old
                            // begin.
                            end   = (delegate*<void>*)((nint)block.ToPointer() - (nint)begin + (nint)end);
                            begin = (delegate*<void>*)block.ToPointer();
                            *__pexit_list_size = *__pexit_list_size + 2;
                        }
                    }

                    *end = func;
                    // After the new entry is written, both bounds are encoded and stored back, so
                    // the next call sees the longer list.
                    end++;
                    registered = func;
                    *__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
                    *__ponexitend_e   = (delegate*<void>*)EncodePointer(end);
                }
                catch (OutOfMemoryException)
                {
                }
            }
            finally
            {
                // The lock is released before the result is chosen, including after an
                // out-of-memory failure that the inner catch swallowed.
                TryExitLock();
            }

            // registered stays null if memory ran out, so such a failure returns -1.
            if (registered != null)
            {
                return 0;
            }
        }

        return -1;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        var  num   = 0;
        if (InitializeLock())
        {
            // 128 bytes give the 32 four-byte slots recorded in processExitListSize; begin and end
            // start equal, meaning an empty list.
            var val  = Marshal.AllocHGlobal(128);
            processExitListBegin = (delegate*<void>*)EncodePointer(val.ToPointer());
            processExitListEnd = processExitListBegin;
            processExitListSize = 32u;
            // Returns 1 only when the lock exists; otherwise the list is not created and 0 is
            // returned.
            num                                = 1;
        }

        return num;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        // Returns 1 even when no lock exists, in which case the list is not allocated and later
        // _atexit_helper calls return -1.
        if (InitializeLock())
        {
            var val = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(val.ToPointer());
            __onexitend_app_domain   = __onexitbegin_app_domain;
            __exit_list_size_app_domain                  = 32u;
        }

        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodToken(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        var          val2         = moduleHandle.ResolveMethodHandle((int)methodToken);
        var          val          = val2.GetFunctionPointer();
        return (delegate*<void*>)val.ToPointer();
    }

    /// <summary>
    /// Creates a Drive library object and returns through ppHandle a native 4-byte cell holding its
    /// random map key; GoogleDriveFree must release it.
    /// </summary>
    internal static unsafe int GoogleDriveCreate(void** ppHandle, char* pstrRegistry)
    {
        DrariZo.GoogleDriveLib gd = new(new string(pstrRegistry));

        var mapKey = (int*)@new((uint)sizeof(int));
        var rand   = new Random();
        int rndKey;
        // Draws keys until one is not already in _GCLibMap, so two live handles never share a key.
        do
        {
            rndKey = rand.Next();
            *mapKey = rndKey;
        } while (GlobalObjs._GCLibMap.ContainsKey(rndKey));

        *ppHandle = mapKey;

        // The map keeps the library object reachable for as long as the handle exists.
        GlobalObjs._GCLibMap[*mapKey] = gd;

        return 0;
    }

    /// <summary>
    /// Removes the map entry and frees the cell; afterwards the handle must not be used, because
    /// its cell is gone.
    /// </summary>
    internal static unsafe int GoogleDriveFree(void** ppHandle)
    {
        int* mapKey = (int*)*ppHandle;

        GlobalObjs._GCLibMap.Remove(*mapKey);

        delete(mapKey);

        return 0;
    }

    /// <summary>
    /// Return convention for the Drive wrappers below: 0 on success, and ~0 (that is -1) when the
    /// library reports false; an unknown handle also gives -1, so callers cannot tell the two
    /// apart.
    /// </summary>
    internal static unsafe int GoogleDriveRequestUserAuthorization(void* pHandle)
    {
        DrariZo.GoogleDriveLib gd;
        string authorizationURL;
        
        // The authorization URL filled in by the library is not passed back to the caller; only
        // the success result is.
        authorizationURL = string.Empty;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        int rv = 0;
        if (!gd.RequestUserAuthorization(ref authorizationURL))
            rv = ~rv;

        return rv;
    }

    internal static unsafe int GoogleDriveIsAuthenticated(void* pHandle)
    {
        DrariZo.GoogleDriveLib gd;
        
        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

       int rv = 0;
       if (!gd.IsAuthenticated())
           rv = ~rv;

       return rv;
    }

    /// <summary>
    /// Works without a handle because the callback test is a static library call; returns 0 when
    /// the URL starts with the callback URL.
    /// </summary>
    internal static unsafe int GoogleDriveIsCallbackURL(char* pstrURL)
    {
        string _strURL = new string(pstrURL);

        int rv = 0;
        if (!DrariZo.GoogleDriveLib.StartsWithCallbackURL(_strURL))
            rv = ~rv;

        return rv;
    }

    internal static unsafe int GoogleDriveClearAccessToken(void* pHandle)
    {
        DrariZo.GoogleDriveLib gd;
        
        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        int rv = 0;
        if (!gd.ClearAccessToken())
            rv = ~rv;

        return rv;
    }

    internal static unsafe int GoogleDriveLoadAccessToken(void* pHandle)
    {
        DrariZo.GoogleDriveLib gd;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        int rv = 0;
        if (!gd.LoadAccessToken())
            rv = ~rv;

        return rv;
    }

    /// <summary>
    /// Takes a managed string so managed callers can skip the char conversion;
    /// GoogleDriveObtainAccessToken converts a native string and forwards here.
    /// </summary>
    internal static unsafe int GoogleDriveCLIObtainAccessToken(void* pHandle, string strURL)
    {
        DrariZo.GoogleDriveLib gd;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        int rv = 0;
        if (!gd.ObtainAccessToken(strURL))
            rv = ~rv;

        return rv;
    }

    internal static unsafe int GoogleDriveObtainAccessToken(void* pHandle, char* pstrURL)
    {
        string _strURL = new string(pstrURL);

        return GoogleDriveCLIObtainAccessToken(pHandle, _strURL);
    }

    /// <summary>
    /// Uploads one file with a progress adapter that wraps the native callback; nPrivacy is cast
    /// directly to the library's privacy enum, so the native values must match it.
    /// </summary>
    internal static unsafe int GoogleDriveUploadFile(
        void* pHandle, char* pstrPath, char* pstrTitle, char* pstrFolderID, 
        IGoogleDriveProgress* pProgress, int nPrivacy)
    {
        DrariZo.GoogleDriveLib gd;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        string path, title, folderID;

        path = new string(pstrPath);
        title = new string(pstrTitle);
        // A null folder ID becomes an empty string; the path and title pointers are converted
        // without a null check.
        folderID = string.Empty;
        if (pstrFolderID != null)
            folderID = new string(pstrFolderID);
        
        bool cancel = false;
        DrariZo.IProgress _pProgress = new IGoogleDriveProgressAdapter(pProgress);
        int rv = 0;
        // A failed upload, such as one with no Drive space left, returns ~0.
        if (!gd.UploadFile(path, title, folderID, _pProgress, 
            (GoogleDrivePrivacySetting)nPrivacy,
            ref cancel))
            rv = ~rv;

        return rv;
    }

    /// <summary>
    /// Maps the download outcome to 0 on success and, on failure, to -1 if cancelled, -4 if a
    /// transfer error was flagged and -2 otherwise; -1 also means an unknown handle.
    /// </summary>
    internal static unsafe int GoogleDriveDownloadFile(
        void* pHandle, char* pstrURL, int lFileSize, char* pstrPath, 
        IGoogleDriveProgress* pProgress)
    {
        DrariZo.GoogleDriveLib gd;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        string URLToDownload, path;
        bool cancelled, fileTransferError;
        int rv;

        URLToDownload = new string(pstrURL);
        path = new string(pstrPath);
        cancelled = false;
        fileTransferError = false;

        DrariZo.IProgress _pProgress = new IGoogleDriveProgressAdapter(pProgress);

        // lFileSize arrives as a 32-bit int and is widened to long for the library.
        if (gd.DownloadFile(URLToDownload, path, (long)lFileSize, _pProgress,
            ref cancelled, ref fileTransferError))
        {
            rv = 0;
        }
        else
        {
            if (cancelled)
                rv = -1;
            else if (!fileTransferError)
                rv = -2;
            else
                rv = -4;
        }
        
        return rv; 
    }

    internal static unsafe int GoogleDriveDownloadThumb(void* pHandle, char* pstrPath)
    {
        DrariZo.GoogleDriveLib gd;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        string path;

        path = new string(pstrPath);

        int rv = 0;
        if (!gd.DownloadThumb(path))
            rv = ~rv;

        return rv; 
    }

    /// <summary>
    /// Loads items with the fixed folder MIME-type query and no invalid-file filter, so the item
    /// list then holds only folders.
    /// </summary>
    internal static unsafe int GoogleDriveRetrieveAllFolders(void* pHandle)
    {
        DrariZo.GoogleDriveLib gd;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        int rv = 0;
        if (!gd.GetItems("mimeType = 'application/vnd.google-apps.folder'", false))
            rv = ~rv;

        return rv;
    }

    /// <summary>
    /// Both strings are converted without null checks, so the caller must pass a name and an ID.
    /// </summary>
    internal static unsafe int GoogleDriveSetCurrentFolder(
        void* pHandle, char* pstrFolderName, char* pstrFolderID)
    {
        DrariZo.GoogleDriveLib gd;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        string folderName, folderID;

        folderName = new string(pstrFolderName);
        folderID = new string(pstrFolderID);

        int rv = 0;
        if (!gd.SetCurrentFolder(folderName, folderID))
            rv = ~rv;

        return rv; 
    }

    internal static unsafe int GoogleDriveCreateSOLVOFENFolder(void* pHandle)
    {
        DrariZo.GoogleDriveLib gd;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        int rv = 0;
        if (!gd.CreateSOLVOFENFolder())
            rv = ~rv;

        return rv; 
    }

    /// <summary>
    /// Runs a caller-supplied query; filterInvalidFiles arrives as a one-byte bool because of the
    /// U1 marshaling.
    /// </summary>
    internal static unsafe int GoogleDriveRetrieveItems(
        void* pHandle, char* pstrQuery, [MarshalAs(UnmanagedType.U1)] bool filterInvalidFiles)
    {
        DrariZo.GoogleDriveLib gd;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;

        string query;

        query = new string(pstrQuery);

        int rv = 0;
        if (!gd.GetItems(query, filterInvalidFiles))
            rv = ~rv;

        return rv;
    }

    /// <summary>
    /// Wraps the library's current item list in an iterator under a separate handle; its key lives
    /// in _GCIteratorMap, a different map from the library handles.
    /// </summary>
    internal static unsafe int GoogleDriveItemIteratorCreate(void* pHandle, void** ppHandle)
    {
        DrariZo.GoogleDriveLib gd;

        if (GlobalObjs._GCLibMap.ContainsKey(*(int*)pHandle))
            gd = GlobalObjs._GCLibMap[*(int*)pHandle];
        else
            gd = null;

        if (gd == null)
            return -1;
        
        DrariZo.DriveItemIterator iterator;
        // The iterator is built from the list returned now, so items loaded by a later GetItems
        // call need a new iterator.
        IList<DrariZo.DriveItem> driveList = gd.GetDriveList();
        iterator = new DrariZo.DriveItemIterator(ref driveList);

        // Uses the same random-key scheme as GoogleDriveCreate, but checks uniqueness only within
        // the iterator map.
        var mapKey = (int*)@new((uint)sizeof(int));
        var rand   = new Random();
        int rndKey;
        do
        {
            rndKey = rand.Next();
            *mapKey = rndKey;
        } while (GlobalObjs._GCIteratorMap.ContainsKey(rndKey));

        *ppHandle = mapKey;
        GlobalObjs._GCIteratorMap[*mapKey] = iterator;

        return 0; 
    }

    /// <summary>
    /// Releases only the iterator; the Drive handle it came from stays valid.
    /// </summary>
    internal static unsafe int GoogleDriveItemIteratorFree(void** ppHandle)
    {
        int* mapKey = (int*)*ppHandle;

        GlobalObjs._GCIteratorMap.Remove(*mapKey);

        delete(mapKey);

        return 0;
    }

    /// <summary>
    /// Returns 0 when the iterator is positioned on a first item and -1 when there is none or the
    /// handle is unknown.
    /// </summary>
    internal static unsafe int GoogleDriveItemIteratorBegin(void* pHandle)
    {
        DrariZo.DriveItemIterator iterator;

        if (GlobalObjs._GCIteratorMap.ContainsKey(*(int*)pHandle))
            iterator = GlobalObjs._GCIteratorMap[*(int*)pHandle];
        else
            iterator = null;

        if (iterator == null)
            return -1;

        int rv = 0;
        if (!iterator.Begin())
            rv = ~rv;

        return rv;
    }

    /// <summary>
    /// Returns -1 when no further item exists, which ends a native Begin or Next loop.
    /// </summary>
    internal static unsafe int GoogleDriveItemIteratorNext(void* pHandle)
    {
        DrariZo.DriveItemIterator iterator;

        if (GlobalObjs._GCIteratorMap.ContainsKey(*(int*)pHandle))
            iterator = GlobalObjs._GCIteratorMap[*(int*)pHandle];
        else
            iterator = null;

        if (iterator == null)
            return -1;

        int rv = 0;
        if (!iterator.MoveNext())
            rv = ~rv;

        return rv;
    }
    
    /// <summary>
    /// Writes 1 or 0 to both outputs for the current item; both pointers must be valid, and the
    /// iterator must sit on an item.
    /// </summary>
    internal static unsafe int GoogleDriveItemIteratorIsFolder(
        void* pHandle, int* nFolder, int* nSharedWithMe)
    {
        DrariZo.DriveItemIterator iterator;

        if (GlobalObjs._GCIteratorMap.ContainsKey(*(int*)pHandle))
            iterator = GlobalObjs._GCIteratorMap[*(int*)pHandle];
        else
            iterator = null;

        if (iterator == null)
            return -1;

        *nFolder = iterator.GetCurrent().GetIsFolder() ? 1 : 0;

        *nSharedWithMe = iterator.GetCurrent().GetIsSharedWithMe() ? 1 : 0;

        return 0;
    }

    /// <summary>
    /// Same handle scheme as GoogleDriveCreate, but keyed into GlobalObjects._GCInstanceMap.
    /// </summary>
    internal static unsafe int YouTubeCreate(void** ppHandle, char* pstrRegistry)
    {
        YouTubeV3.YouTube yt = new YouTubeV3.YouTube(new string(pstrRegistry));

        var mapKey = (int*)@new((uint)sizeof(int));
        var rand   = new Random();
        int rndKey;
        do
        {
            rndKey = rand.Next();
            *mapKey = rndKey;
        } while (GlobalObjects._GCInstanceMap.ContainsKey(rndKey));

        *ppHandle = mapKey;

        GlobalObjects._GCInstanceMap[*mapKey] = yt;

        return 0;
    }

    /// <summary>
    /// Removes the instance and frees the handle cell; the handle must not be used afterwards.
    /// </summary>
    internal static unsafe int YouTubeFree(void** ppHandle)
    {
        int* mapKey = (int*)*ppHandle;

        GlobalObjects._GCInstanceMap.Remove(*mapKey);

        delete(mapKey);
        
        return 0;
    }

    /// <summary>
    /// Returns a boolean-style value (1 authenticated, 0 not) rather than a status, with -5 for an
    /// unknown handle.
    /// </summary>
    internal static unsafe int YouTubeIsAuthenticated(void* pHandle)
    {
        YouTubeV3.YouTube yt;

        if (GlobalObjects._GCInstanceMap.ContainsKey(*(int*)pHandle))
            yt = GlobalObjects._GCInstanceMap[*(int*)pHandle];
        else
            yt = null;

        if (yt == null)
            return -5;

        return yt.IsAuthenticated() ? 1 : 0;
    }

    /// <summary>
    /// The YouTube wrappers use -5 both for an unknown handle and for a failed operation, and 0 for
    /// success.
    /// </summary>
    internal static unsafe int YouTubeClearAuthorizationToken(void* pHandle)
    {
        YouTubeV3.YouTube yt;

        if (GlobalObjects._GCInstanceMap.ContainsKey(*(int*)pHandle))
            yt = GlobalObjects._GCInstanceMap[*(int*)pHandle];
        else
            yt = null;

        if (yt == null)
            return -5;

        return yt.ClearAccessToken() ? 0 : -5;
    }

    /// <summary>
    /// The URL produced by the library is not returned to the caller; only success or -5 is.
    /// </summary>
    internal static unsafe int YouTubeCreateOAuth2AuthorizationURL(void* pHandle)
    {
        YouTubeV3.YouTube yt;
        string authorizationURL = null;
        
        authorizationURL = string.Empty;

        if (GlobalObjects._GCInstanceMap.ContainsKey(*(int*)pHandle))
            yt = GlobalObjects._GCInstanceMap[*(int*)pHandle];
        else
            yt = null;

        if (yt == null)
            return -5;

        return yt.CreateOAuth2AuthorizationURL(ref authorizationURL) ? 0 : -5;
    }

    /// <summary>
    /// Returns 0 when the URL starts with the callback URL and -5 otherwise, the reverse sign of
    /// YouTubeIsAuthenticated's 1 and 0.
    /// </summary>
    internal static unsafe int YouTubeIsCallbackURL(char* pstrURL)
    {
        string _strURL = new string(pstrURL);
        
        return YouTubeV3.YouTube.StartsWithCallbackURL(_strURL) ? 0 : -5;
    }

    /// <summary>
    /// Managed entry point that YouTubeObtainAccess forwards to after converting its native string.
    /// </summary>
    internal static unsafe int YouTubeCLIObtainAccess(void* pHandle, string strURL)
    {
        YouTubeV3.YouTube yt;

        if (GlobalObjects._GCInstanceMap.ContainsKey(*(int*)pHandle))
            yt = GlobalObjects._GCInstanceMap[*(int*)pHandle];
        else
            yt = null;

        if (yt == null)
            return -5;

        return yt.ObtainAccessInfoFromURL(strURL) ? 0 : -5;
    }

    internal static unsafe int YouTubeObtainAccess(void* pHandle, char* pstrURL)
    {
        string _strURL = new string(pstrURL);

        return YouTubeCLIObtainAccess(pHandle, _strURL);
    }

    /// <summary>
    /// Loads a stored access token; the result is 0 when one was loaded and -5 otherwise.
    /// </summary>
    internal static unsafe int YouTubeAuthenticateUser(void* pHandle)
    {
        YouTubeV3.YouTube yt;

        if (GlobalObjects._GCInstanceMap.ContainsKey(*(int*)pHandle))
            yt = GlobalObjects._GCInstanceMap[*(int*)pHandle];
        else
            yt = null;

        if (yt == null)
            return -5;

        return yt.LoadAccessToken() ? 0 : -5;
    }

    /// <summary>
    /// Uploads a video and reports success through the library's error state, not through
    /// UploadFile's own result.
    /// </summary>
    internal static unsafe int YouTubeUpload(
        void* pHandle, char* pstrFile, char* pstrTitle, char* pstrDescription,
        char* pstrKeywords, char* pstrCategory, char* pstrCaptionFile, int nPrivacy,
        int nComments, int nUsersCanRateVideo, int nUsersCanVoteComments, IYouTubeProgress* pProgress, char* pstrDevelopersTag)
    {
        YouTubeV3.YouTube yt;

        if (GlobalObjects._GCInstanceMap.ContainsKey(*(int*)pHandle))
            yt = GlobalObjects._GCInstanceMap[*(int*)pHandle];
        else
            yt = null;

        if (yt == null)
            return -5;

        YouTubeV3.IProgress _pProgress;
        int usersVotingAllowed;
        bool usersRatingAllowed;
        string fileName, title, description, keywords, category, captionFile, developersTag;
        
        // Every string pointer is converted without a null check, so all seven must be valid.
        fileName = new string(pstrFile);
        title = new string(pstrTitle);
        description = new string(pstrDescription);
        keywords = new string(pstrKeywords);
        category = new string(pstrCategory);
        captionFile = new string(pstrCaptionFile);
        developersTag = new string(pstrDevelopersTag);

        // Only the value 1 enables rating; 0, 2 or any other value disables it.
        usersRatingAllowed = nUsersCanRateVideo == 1 ? true : false;
        // Voting goes through the same exactly-1 test, as an int that is turned back into a bool
        // in the call below.
        usersVotingAllowed = nUsersCanVoteComments == 1 ? 1 : 0;

        _pProgress = new IYouTubeProgressAdapter(pProgress);
        yt.UploadFile(
            fileName,
            title,
            description,
            keywords,
            category,
            captionFile,
            (YouTubeV3.YouTube.Privacy)nPrivacy,
            (YouTubeV3.YouTube.Comments)nComments,
            usersRatingAllowed,
            usersVotingAllowed == 1 ? true : false,
            _pProgress,
            developersTag);
        int rv = 0;
        // Any non-null error object after the upload gives -5; otherwise the result is 0.
        if (yt.GetError() != null)
            rv = -5;

        return rv;
    }

    /// <summary>
    /// Fetches the uploaded video's URL and hands it with the caller's buffer and size pointer to
    /// TwoStepRequiredStringSave; the result is -5 only when the handle is unknown or no URL is
    /// available.
    /// </summary>
    internal static unsafe int YouTubeGetURL(void* pHandle, char* pstrURL, int* nSizeOfURL)
    {
        YouTubeV3.YouTube yt;
        string URL = null;

        if (GlobalObjects._GCInstanceMap.ContainsKey(*(int*)pHandle))
            yt = GlobalObjects._GCInstanceMap[*(int*)pHandle];
        else
            yt = null;

        if (yt == null)
            return -5;

        URL = string.Empty;
        if (!yt.GetUploadURL(ref URL))
            return -5;

        TwoStepRequiredStringSave(ref URL, pstrURL, nSizeOfURL);

        return 0;
    }

    internal static unsafe int YouTubeObtainUserEMail(void* pHandle)
    {
        YouTubeV3.YouTube yt;

        if (GlobalObjects._GCInstanceMap.ContainsKey(*(int*)pHandle))
            yt = GlobalObjects._GCInstanceMap[*(int*)pHandle];
        else
            yt = null;

        if (yt == null)
            return -5;

        // The result of the e-mail request is ignored, so a known handle always returns 0.
        yt.ObtainUserEMail();

        return 0;
    }

    internal static unsafe int YouTubeIsLinkedAccount(void* pHandle)
    {
        YouTubeV3.YouTube yt;

        if (GlobalObjects._GCInstanceMap.ContainsKey(*(int*)pHandle))
            yt = GlobalObjects._GCInstanceMap[*(int*)pHandle];
        else
            yt = null;

        if (yt == null)
            return -5;
        
        // Returns 1 for a linked account and 0 otherwise, with -5 for an unknown handle.
        return yt.IsLinkedAccount() ? 1 : 0;
    }
}
