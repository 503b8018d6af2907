/*
 * Keeps the start-up flags and the process at-exit list in static fields, holds the lock object
 * through a GCHandle whose pointer is stored in lockHandle, and runs the at-exit lists when asked.
 * _atexit_m hands the process list's fields to _atexit_helper to add an entry. _exit_callback and
 * _app_exit_callback each run one list through RunExitList, which calls the entries in reverse and
 * then empties the list. The extern members have no managed body and run native code of the image.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using CrtImplementationDetails;

/// <summary>
/// The module's start-up state and the functions of the native image that the start-up, the
/// window hosting and the exit lists call: which stages have run, the at-exit lists, the lock
/// object's handle.
/// </summary>
internal partial class Module1
{
    // Per-process stage done, module initialized, native stage done, native runtime started here.
    internal static bool perProcessStageDone;
    internal static bool moduleInitialized;
    internal static bool nativeStageDone;
    internal static bool nativeStartedHere;

    // App domains that use the module.
    internal static int appDomainCount;

    // The process at-exit list: its capacity, and its begin and end, kept encoded.
    internal static uint processExitListSize;
    internal static unsafe delegate*<void>* processExitListBegin;
    internal static unsafe delegate*<void>* processExitListEnd;

    // uint.MaxValue while the module is not being loaded from DllMain or through vcclrit.
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;

    /// <summary>
    /// GCHandle.Alloc makes a normal handle, which keeps value alive until FreeLockObjectHandle
    /// frees it; the handle is stored as a raw pointer.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void SetLockObjectHandle(object value)
    {
        lockHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    [SecurityCritical]
    internal static unsafe object GetLockObject()
    {
        // A null handle means no lock object is set, and null is returned.
        ValueType handle = GetLockObjectHandle();
        return handle == null ? null : ((GCHandle)handle).Target;
    }

    [SecurityCritical]
    internal static unsafe void FreeLockObjectHandle()
    {
        // Clearing lockHandle after Free makes a second call do nothing instead of freeing the
        // same handle again.
        if (lockHandle != null)
        {
            GCHandle.FromIntPtr(new IntPtr(lockHandle)).Free();
            lockHandle = null;
        }
    }

    [SecurityCritical]
    internal static unsafe int _atexit_m(delegate*<void> func)
    {
        // C# needs fixed to take the addresses of these static fields, and the helper gets them as
        // pointers so it can update the size and both ends in place.
        fixed (uint* size = &processExitListSize)
        fixed (delegate*<void>** end = &processExitListEnd)
        fixed (delegate*<void>** begin = &processExitListBegin)
        {
            return _atexit_helper(func, size, end, begin);
        }
    }

    [SecurityCritical]
    internal static unsafe void _exit_callback()
    {
        fixed (delegate*<void>** end = &processExitListEnd)
        fixed (delegate*<void>** begin = &processExitListBegin)
        {
            RunExitList(begin, end);
        }
    }

    [SecurityCritical]
    internal static unsafe void _app_exit_callback()
    {
        // Same walk as _exit_callback, over the app-domain list held in __onexitbegin_app_domain
        // and __onexitend_app_domain.
        fixed (delegate*<void>** end = &__onexitend_app_domain)
        fixed (delegate*<void>** begin = &__onexitbegin_app_domain)
        {
            RunExitList(begin, end);
        }
    }

    /// <summary>
    /// Calls the registered functions, the last registered first, then frees the list.
    /// </summary>
    private static unsafe void RunExitList(delegate*<void>** begin, delegate*<void>** end)
    {
        // A null begin means nothing was registered or the list has already run.
        if (*begin == null)
        {
            return;
        }

        var first = (delegate*<void>*)DecodePointer(*begin);
        var last  = (delegate*<void>*)DecodePointer(*end);
        // end points one past the last entry, so pre-decrementing reaches that entry first: with
        // three entries end is first + 3, the calls go to first[2], first[1], then first[0], and
        // the loop stops once last drops below first.
        while (--last >= first)
        {
            (*last)();
        }

        // Both fields are nulled after the free so a later call returns at the null check.
        Marshal.FreeHGlobal(new IntPtr(first));
        *begin = null;
        *end   = null;
    }

    /// <summary>
    /// PreserveSig with Unmanaged marks each of these externs as implemented in native code of this
    /// image; SuppressUnmanagedCodeSecurity skips the security stack walk on each call.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void InitializeLanguageSupport(LanguageSupport* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void RunProcessCleanup();

    /// <summary>
    /// U1 reads the native one-byte bool return.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool HasPerProcessStage();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool HasNativeStage();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void InitializeDefaultDomainNative();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ml();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ny();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void nc(WPFTimeline* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void nd(WPFTimeline* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ne(WPFTimeline* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe AFX_MSGMAP* ContainerWndGetThisMessageMap();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ContainerWndPreTranslateMessage(ContainerWnd* p0, tagMSG* p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ContainerWndPtrVectorReserve(std.ContainerWndPtrVector* p0, uint p1);
}
