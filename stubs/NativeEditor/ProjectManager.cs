// Stands in for the native editor's project manager and media engine (EditorMediaLib), which the
// gates' calls go to. It is no engine: it takes each call by its behaviour and member name and
// answers plainly: a command changes nothing and a query answers false, zero or nothing. So the
// trial watermark dialog's licence key check (ValidateLicenseKey) refuses every key. The native
// side hands its project manager to the gates as a pointer; this one is handed as a GCHandle.

using System;
using System.Runtime.InteropServices;

namespace EditorMediaLib
{
    public class ProjectManager
    {
        public void Call(string behavior, string member, params object[] args)
        {
        }

        public T Query<T>(string behavior, string member, params object[] args)
        {
            return default(T);
        }

        public unsafe void* ToPointer()
        {
            return (void*)GCHandle.ToIntPtr(GCHandle.Alloc(this));
        }

        public static unsafe ProjectManager FromPointer(void* pointer)
        {
            return (ProjectManager)GCHandle.FromIntPtr((IntPtr)pointer).Target;
        }
    }
}
