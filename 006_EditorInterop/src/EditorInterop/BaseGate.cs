using System;
using System.Runtime.InteropServices;

namespace EditorInterop
{
    /// <summary>
    /// Base of the gates: holds the native project manager that a gate's calls go to, and the
    /// dispose pattern the gates override.
    /// </summary>
    public abstract unsafe class BaseGate : IDisposable
    {
        private void* _projectManager;

        public virtual void SetProjectManager(void* projectManager)
        {
            _projectManager = projectManager;
        }

        public virtual void ClearProjectManager()
        {
            _projectManager = null;
        }

        public virtual void SetReporter(void* reporter)
        {
        }

        protected void* getProjectManager()
        {
            return _projectManager;
        }

        protected EditorMediaLib.ProjectManager Engine
        {
            get { return EditorMediaLib.ProjectManager.FromPointer(_projectManager); }
        }

        /// <summary>
        /// Hands the gate's callbacks, as function pointers, to one of the engine's reporters.
        /// </summary>
        internal static void HandCallbacks(void* reporter, string reporterName, params Delegate[] callbacks)
        {
            object[] pointers = new object[callbacks.Length];
            for (int i = 0; i < callbacks.Length; i++)
            {
                pointers[i] = Marshal.GetFunctionPointerForDelegate(callbacks[i]);
            }

            EditorMediaLib.ProjectManager.FromPointer(reporter).Call(reporterName, "SetCallbacks", pointers);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        ~BaseGate()
        {
            Dispose(false);
        }
    }
}
