/*
 * Adapts Task and Task<T> to the task interfaces; the factory starts each delegate at once through
 * Task.Factory.StartNew and returns its wrapper.
 */
using System.Threading.Tasks;

namespace ObsaDex.KeyValidation.SystemApis
{
    public class TaskApi<T> : ITaskApi<T>
    {
        private readonly Task<T> _task;

        public TaskApi(Task<T> task)
        {
            _task = task;
        }

        /// <summary>
        /// Returns true if the task finished within timeout milliseconds, false otherwise; -1 waits
        /// without limit, and a faulted task makes Wait throw AggregateException, which
        /// BackgroundTask catches to detect errors.
        /// </summary>
        public bool Wait(int timeout)
        {
            return _task.Wait(timeout);
        }

        public T Result
        {
            get
            {
                // Blocks until the task ends; a faulted task throws AggregateException here too.
                return _task.Result;
            }
        }
    }

    public class TaskApi : ITaskApi
    {
        private readonly Task _task;

        public TaskApi(Task task)
        {
            _task = task;
        }

        public bool Wait(int timeout)
        {
            return _task.Wait(timeout);
        }
    }

    public class TaskFactoryApi<T> : ITaskFactoryApi<T>
    {
        public ITaskApi<T> StartNew(System.Func<T> methodToCall)
        {
            var task = System.Threading.Tasks.Task.Factory.StartNew(methodToCall);
            return new TaskApi<T>(task);
        }

        public ITaskApi StartNew(System.Action methodToCall)
        {
            var task = System.Threading.Tasks.Task.Factory.StartNew(methodToCall);
            return new TaskApi(task);
        }
    }
}
