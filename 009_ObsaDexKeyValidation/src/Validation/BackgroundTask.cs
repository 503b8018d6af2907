/*
 * Runs a supplied function on a background task and reports through events, retrying failed
 * attempts with exponential backoff while the error handler asks for it.
 * DoWorkWithStillWorkingUpdatesAndRetries checks the handlers and returns at once; a started task
 * then loops over attempts, each run as a further task and waited on in slices of the update
 * interval, raising StillWorkingUpdate after each slice that ends unfinished. A result raises
 * Done; a failure raises Error, whose Retry flag decides between sleeping and retrying or
 * stopping. The task factory and thread API come from the shared dependency container, and all
 * events are raised on background threads.
 */
using System;
using System.Linq;
using ObsaDex.DependencyInjection;
using ObsaDex.KeyValidation.SystemApis;

namespace ObsaDex.KeyValidation.Validation
{
    public class BackgroundTask<T> : IBackgroundTask<T>
                                     where T : EventArgs
    {
        /// <summary>
        /// The first retry waits 10000 ms; with the multiplier of 2 later waits are 20000, 40000,
        /// 80000 ms and so on.
        /// </summary>
        private readonly int _initialBackoffTimeInMilliSeconds = 10000;
        private readonly int _backoffMultiplier = 2;

        public event EventHandler<T> Done;
        public event EventHandler<EventArgs> StillWorkingUpdate;
        public event EventHandler<ExceptionEventArgs> Error;

        /// <summary>
        /// Defaults are registered only for interfaces the container cannot already resolve, so
        /// registrations made beforehand are kept.
        /// </summary>
        public BackgroundTask()
        {
            InitializeDependencyContainer();
            RegisterInstanceInDependencyContainer<ITaskFactoryApi<T>>(new TaskFactoryApi<T>());
            RegisterTypeInDependencyContainer<IThreadApi, ThreadApi>();
        }

        private static void InitializeDependencyContainer()
        {
            if (Dependency.DependencyContainer == null)
            {
                Dependency.DependencyContainer = new UnityContainerAdapter();
            }
        }

        /// <summary>
        /// Resolve throwing Unity's ResolutionFailedException serves as the test for a missing
        /// registration; only then is the default type registered.
        /// </summary>
        private static void RegisterTypeInDependencyContainer<TTheInterface, TTheType>()
            where TTheType : TTheInterface
        {
            try
            {
                Dependency.DependencyContainer.Resolve<TTheInterface>();
            }
            catch (Unity.ResolutionFailedException)
            {
                Dependency.DependencyContainer.RegisterType<TTheInterface, TTheType>();
            }
        }

        private static void RegisterInstanceInDependencyContainer<TTheInterface>(TTheInterface theInstance)
        {
            try
            {
                Dependency.DependencyContainer.Resolve<TTheInterface>();
            }
            catch (Unity.ResolutionFailedException)
            {
                Dependency.DependencyContainer.RegisterInstance(theInstance);
            }
        }
        
        /// <summary>
        /// Start a task that gets doWorkResult. StillWorkingUpdates will occur every time there haven't
        /// been any Done or Errored messages within the doWorkFrequency. It also resubmits any work
        /// that errored.
        /// </summary>
        /// <param name="methodToCall">The method to call in the background.</param>
        /// <param name="stillWorkingUpdateFrequencyInMilliseconds">
        /// The frequency (in milliseconds) that <c>StillWorkingUpdate</c> are generated. Use -1 for infinite.
        /// </param>
        /// <exception cref="System.InvalidOperationException">
        /// Throws if either <c>Done</c> or <c>Error</c> event handlers aren't set. Also
        /// throws if <c>stillWorkingUpdateFrequencyInMilliseconds</c> is greater than -1 and
        /// <c>StillWorkingUpdate</c> isn't set.
        /// </exception>
        public void DoWorkWithStillWorkingUpdatesAndRetries(Func<T> methodToCall,
                                                            int stillWorkingUpdateFrequencyInMilliseconds)
        {
            // Checked on the calling thread, so a missing handler throws to the caller instead of
            // being lost inside the background task.
            RequireEventsToBeSet(stillWorkingUpdateFrequencyInMilliseconds);

            ITaskFactoryApi<T> taskFactoryApi = Dependency.DependencyContainer.Resolve<ITaskFactoryApi<T>>();
            // The started task is not awaited; results arrive only through the events.
            ITaskApi spinUpThreadTask = taskFactoryApi.StartNew(() => RunMethodWithStillWorkingUpdatesAndRetries(methodToCall, stillWorkingUpdateFrequencyInMilliseconds));
        }

        private void RequireEventsToBeSet(int stillWorkingUpdateFrequencyInMilliseconds)
        {
            if (Done == null)
            {
                throw new InvalidOperationException("Done event handler must be set");
            }
            if (Error == null)
            {
                throw new InvalidOperationException("Error event handler must be set");
            }
            // A frequency of -1 makes Wait never time out, so StillWorkingUpdate is never raised
            // and its handler may be absent.
            if (stillWorkingUpdateFrequencyInMilliseconds > -1 && StillWorkingUpdate == null)
            {
                throw new InvalidOperationException("Still working update event handler must be set if frequency is greater than -1");
            }
        }

        private void RunMethodWithStillWorkingUpdatesAndRetries(Func<T> methodToCall,
                                                                int stillWorkingUpdateFrequencyInMilliseconds)
        {
            int currentSleepTimeInMilliSeconds = _initialBackoffTimeInMilliSeconds;
            bool backgroundMethodStillNeedsToRun = true;
            // Each pass makes one attempt. Only AggregateException, which Wait throws when the
            // function faults, leads to Error; a retry sleeps the current backoff and then doubles
            // it.
            while (backgroundMethodStillNeedsToRun == true)
            {
                try
                {
                    RunMethodWithStillWorkingUpdates(methodToCall, stillWorkingUpdateFrequencyInMilliseconds);

                    backgroundMethodStillNeedsToRun = false;
                }
                catch (AggregateException aggregateException)
                {
                    if (ShouldRetryAfterError(aggregateException) == true)
                    {
                        SleepWhilePumpingStillWorkingUpdates(stillWorkingUpdateFrequencyInMilliseconds, currentSleepTimeInMilliSeconds);
                        currentSleepTimeInMilliSeconds *= _backoffMultiplier;

                        backgroundMethodStillNeedsToRun = true;
                    }
                    else
                    {
                        backgroundMethodStillNeedsToRun = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sleeps on a separate task so this thread can keep raising updates. Example: frequency
        /// 3000 ms and backoff 10000 ms time out at 3000, 6000 and 9000 ms, raising three updates;
        /// the fourth wait returns when the sleep ends at 10000 ms.
        /// </summary>
        private void SleepWhilePumpingStillWorkingUpdates(int stillWorkingUpdateFrequencyInMilliseconds, int backOffTime)
        {
            IThreadApi threadApi = Dependency.DependencyContainer.Resolve<IThreadApi>();
            ITaskFactoryApi<T> taskFactoryApi = Dependency.DependencyContainer.Resolve<ITaskFactoryApi<T>>();
            ITaskApi resumeTask = taskFactoryApi.StartNew(() => threadApi.Sleep(backOffTime));
            bool finished = resumeTask.Wait(stillWorkingUpdateFrequencyInMilliseconds);
            while (finished == false)
            {
                OnStatusChanged(StillWorkingUpdate, null);
                finished = resumeTask.Wait(stillWorkingUpdateFrequencyInMilliseconds);
            }
        }

        private void RunMethodWithStillWorkingUpdates(Func<T> methodToCall, int stillWorkingUpdateFrequencyInMilliseconds)
        {
            ITaskFactoryApi<T> taskFactoryApi = Dependency.DependencyContainer.Resolve<ITaskFactoryApi<T>>();
            ITaskApi<T> task2 = taskFactoryApi.StartNew(methodToCall);
            // With frequency -1 this blocks until the function ends, raising no updates.
            var done = task2.Wait(stillWorkingUpdateFrequencyInMilliseconds);
            while (done == false)
            {
                //send out a still working update
                OnStatusChanged(StillWorkingUpdate, null);
                done = task2.Wait(stillWorkingUpdateFrequencyInMilliseconds);
            }
            // Reaching here means the task completed without fault, since a faulted task makes
            // Wait throw; Done receives the function's returned args.
            OnStatusChanged(Done, task2.Result);
        }

        /// <summary>
        /// if should retry, return true, otherwise return false
        /// </summary>
        private bool ShouldRetryAfterError(AggregateException aggregateException)
        {
            var exception = GetExceptionFromAggregate(aggregateException);
            // The Error handler may set Retry on these args; its value after the handler returns
            // decides whether another attempt is made.
            var showErrorEventArgs = new ExceptionEventArgs(exception);
            OnStatusChanged(Error, showErrorEventArgs);
            return showErrorEventArgs.Retry;
        }

        private static Exception GetExceptionFromAggregate(AggregateException aggregateException)
        {
            // A single inner exception is unwrapped so handlers see the real error; zero or
            // several leave the AggregateException itself.
            if (aggregateException.InnerExceptions.Count != 1)
            {
                return aggregateException;
            }
            return aggregateException.InnerExceptions.Single();
        }

        private void OnStatusChanged<TEvent>(EventHandler<TEvent> handler, TEvent args) where TEvent : EventArgs
        {
            // Guards StillWorkingUpdate, which may be unset when the frequency is -1.
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
