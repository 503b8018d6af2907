using System;

namespace ObsaDex.MobileConnect
{
    /// <summary>
    /// Lets background work be started through an interface, not through a concrete scheduler.
    /// </summary>
    public interface ITaskFactory
    {
        /// <summary>
        /// Creates a task to perform the given action on a background thread.
        /// </summary>
        void StartNew(Action action);
    }
}
