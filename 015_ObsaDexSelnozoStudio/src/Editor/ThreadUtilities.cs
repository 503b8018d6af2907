namespace ObsaDex.SelnozoStudio.Editor
{
    using System;
    using System.Windows.Threading;

    public static class ThreadUtilities
    {
        /// <summary>
        /// Runs the action now when on the dispatcher's thread, else queues it there.
        /// </summary>
        public static void BeginInvokeIfNecessary(Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.BeginInvoke(action);
            }
        }
    }
}
