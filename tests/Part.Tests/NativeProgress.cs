/*
 * Builds, in unmanaged memory, an object laid out like a C++ object with a two-slot virtual table,
 * so native code can call back into managed lambdas. Pointer holds the address of the table, and
 * the table's slots hold function pointers for the two delegates. SetProgress appends each
 * percentage to Reported, and GetCanceled returns 1 while Cancel is true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Part.Tests
{
    /// <summary>
    /// The native host's progress callback: an object whose first word points at its SetProgress
    /// and GetCanceled, as the bridges call them.
    /// </summary>
    internal sealed class NativeProgress : IDisposable
    {
        /// <summary>
        /// ThisCall passes the object pointer as the first argument, as a member call does.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.ThisCall)]
        private delegate void SetProgressFunction(IntPtr self, double percent);

        [UnmanagedFunctionPointer(CallingConvention.ThisCall)]
        private delegate byte GetCanceledFunction(IntPtr self);

        public readonly List<double> Reported = new List<double>();
        public bool Cancel;

        /// <summary>
        /// The delegates are held in fields so the garbage collector keeps them alive while native
        /// code holds their function pointers.
        /// </summary>
        private readonly SetProgressFunction _setProgress;
        private readonly GetCanceledFunction _getCanceled;
        /// <summary>
        /// Two pointer-sized slots: SetProgress at offset 0 and GetCanceled at offset IntPtr.Size.
        /// </summary>
        private readonly IntPtr _vtable = Marshal.AllocHGlobal(2 * IntPtr.Size);
        public readonly IntPtr Pointer = Marshal.AllocHGlobal(IntPtr.Size);

        public NativeProgress()
        {
            _setProgress = (self, percent) => Reported.Add(percent);
            // Returns the flag as a single byte, 1 or 0.
            _getCanceled = self => (byte)(Cancel ? 1 : 0);
            Marshal.WriteIntPtr(_vtable, 0, Marshal.GetFunctionPointerForDelegate(_setProgress));
            Marshal.WriteIntPtr(_vtable, IntPtr.Size, Marshal.GetFunctionPointerForDelegate(_getCanceled));
            Marshal.WriteIntPtr(Pointer, _vtable);
        }

        public void Dispose()
        {
            // Frees both blocks, so Pointer must not be used after Dispose.
            Marshal.FreeHGlobal(Pointer);
            Marshal.FreeHGlobal(_vtable);
        }
    }
}
