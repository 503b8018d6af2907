using System;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Sdk.Common
{
    public static class TaskExtensions
    {
        //Note: this only takes care of propagating the exception to the new task. 
        //It is NOT a substitute for a continuation task that handles exceptions. 
        public static Task<T2> ContinueAndPropagateExceptions<T1, T2>(this Task<T1> task, Func<T1, T2> continuationFunc)
        {
            return ContinueAndPropagateExceptions(task, continuationFunc, null);
        }

        public static Task<T2> ContinueAndPropagateExceptions<T1, T2>(this Task<T1> task, 
            Func<T1, T2> continuationFunc, 
            Action<Task<T1>, TaskCompletionSource<T2>> handleExceptionTask)
        {
            // Argument checks run before any continuation is attached, so a bad call never leaves
            // a half-wired task.
            if(task == null)
            {
                throw new ArgumentNullException("task");
            }

            if(continuationFunc == null)
            {
                throw new ArgumentNullException("continuationFunc");
            }

            // This source is the only result handed back; every outcome of the source task must
            // complete it exactly once.
            TaskCompletionSource<T2> tcs = new TaskCompletionSource<T2>();

            Task handleExceptionTaskContinuation;

            // A supplied handler handles the faults it knows by completing tcs itself; a fault it
            // leaves alone is forwarded as it is, and if the handler throws, its fault is forwarded
            // below instead.
            if(handleExceptionTask != null)
            {
                handleExceptionTaskContinuation = task.ContinueWith(t =>
                                                                    {
                                                                        handleExceptionTask.Invoke(t, tcs);
                                                                        tcs.TrySetException(t.Exception.InnerExceptions);
                                                                    },
                                                                    TaskContinuationOptions.OnlyOnFaulted);

                handleExceptionTaskContinuation.ContinueWith(t => t.Exception.Handle(tcs.TrySetException),
                                                             TaskContinuationOptions.OnlyOnFaulted);
            }
            else
            {
                task.ContinueWith(t => t.Exception.Handle(tcs.TrySetException),
                                  TaskContinuationOptions.OnlyOnFaulted);
            }

            // Cancellation of the source cancels the result rather than faulting it.
            task.ContinueWith(t => tcs.TrySetCanceled(), TaskContinuationOptions.OnlyOnCanceled);

            // SetResult runs only on success, after the fault and cancel paths have been ruled
            // out.
            var continuationTask = task.ContinueWith(t => { tcs.SetResult(continuationFunc.Invoke(t.Result)); }, 
                                                     TaskContinuationOptions.OnlyOnRanToCompletion);

            // An exception thrown by continuationFunc faults this task and is forwarded here, so
            // the result never hangs.
            continuationTask.ContinueWith(t => t.Exception.Handle(tcs.TrySetException),
                                          TaskContinuationOptions.OnlyOnFaulted);

            return tcs.Task;
        }
    }
}
