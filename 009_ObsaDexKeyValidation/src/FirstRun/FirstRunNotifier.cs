/*
 * Runs first-run calls on a background task and reports each stage through the StatusChanged
 * event. The constructor makes sure a dependency container with a background-task registration
 * exists, checks the key pair and builds a FirstRunApi aimed at the server URL chosen from
 * activationserver.xml. Each public send method validates its input, wraps the matching
 * FirstRunApi call in a function and passes it to CallFirstRunAsync. That method resolves a task,
 * routes its Done, Error and StillWorkingUpdate events to StatusChanged and starts it, with errors
 * first classified by WebErrorParser.
 */
using System;
using ObsaDex.DependencyInjection;
using ObsaDex.KeyValidation.SystemApis;
using ObsaDex.KeyValidation.Validation;

namespace ObsaDex.KeyValidation.FirstRun
{
    public class FirstRunNotifier
    {
        private readonly FirstRunApi _firstRunApi;
        
        public event EventHandler<FirstRunEventArgs> StatusChanged;
        
        public FirstRunNotifier(string apiPublicKey, string apiSecretKey)
        {
            // Runs before the key checks, so the container is prepared even when the constructor
            // then throws.
            EnsureDependenciesAreSetup();

            if (string.IsNullOrWhiteSpace(apiPublicKey))
            {
                throw new ArgumentException("Api Public key must be specified.");
            }

            if (string.IsNullOrWhiteSpace(apiSecretKey))
            {
                throw new ArgumentException("Api Secret key must be specified.");
            }

            var serverUriProvider = new BaseServerUrlProvider(new SystemFileReader());
            // The server URL is read once here, so later edits to the file do not affect this
            // instance.
            _firstRunApi = new FirstRunApi(serverUriProvider.GetServerUrl(), apiPublicKey, apiSecretKey);
        }

        /// <summary>
        /// Creates a container if none is set, then tries to resolve the background task. A Unity
        /// resolution failure is taken to mean no mapping exists, and the default BackgroundTask is
        /// registered. An existing registration is left in place.
        /// </summary>
        private static void EnsureDependenciesAreSetup()
        {
            if (Dependency.DependencyContainer == null)
            {
                Dependency.DependencyContainer = new UnityContainerAdapter();
            }

            try
            {
                Dependency.DependencyContainer.Resolve<IBackgroundTask<FirstRunEventArgs>>();
            }
            catch (Unity.ResolutionFailedException)
            {
                Dependency.DependencyContainer.RegisterType<IBackgroundTask<FirstRunEventArgs>, BackgroundTask<FirstRunEventArgs>>();
            }
        }

        public void SendFirstRunWithKeyAsync(FirstRunRequest firstRunRequest, int stillWorkingUpdateFrequencyInMilliseconds)
        {
            ValidateParameters(firstRunRequest, stillWorkingUpdateFrequencyInMilliseconds);

            // The lambda captures the request, and the network call runs only when the task
            // invokes it.
            Func<FirstRunEventArgs> method = () => new FirstRunEventArgs(_firstRunApi.SendFirstRunWithKey(firstRunRequest));
            CallFirstRunAsync(stillWorkingUpdateFrequencyInMilliseconds, method);
        }

        public void SendFirstRunWithoutKeyAsync(FirstRunRequest firstRunRequest, int stillWorkingUpdateFrequencyInMilliseconds)
        {
            ValidateParameters(firstRunRequest, stillWorkingUpdateFrequencyInMilliseconds);

            Func<FirstRunEventArgs> method = () => new FirstRunEventArgs(_firstRunApi.SendFirstRunWithoutKey(firstRunRequest));
            CallFirstRunAsync(stillWorkingUpdateFrequencyInMilliseconds, method);
        }

        private void CallFirstRunAsync(int stillWorkingUpdateFrequencyInMilliseconds, Func<FirstRunEventArgs> func)
        {
            // Resolved on each call, and the handlers below are attached to this task only.
            var task = Dependency.DependencyContainer.Resolve<IBackgroundTask<FirstRunEventArgs>>();

            task.Done += (sender, args) => OnStatusChangedEvent(args);
            task.Error += TaskError;
            // Each still-working tick is reported as a new StillWorking result, and the task's own
            // args are discarded.
            task.StillWorkingUpdate += (sender, args) => OnStatusChangedEvent(new FirstRunEventArgs(FirstRunResult.StillWorking));

            task.DoWorkWithStillWorkingUpdatesAndRetries(func, stillWorkingUpdateFrequencyInMilliseconds);
        }

        /// <summary>
        /// Throws before any work starts, checking in this order: a StatusChanged subscriber, then
        /// a non-blank identifier, product name and version, then an interval of -1 or more. Only
        /// the first failing check is reported.
        /// </summary>
        private void ValidateParameters(FirstRunRequest firstRunRequest, int stillWorkingUpdateFrequencyInMilliseconds)
        {
            if (StatusChanged == null)
            {
                throw new InvalidOperationException("StatusChanged event handler must be set");
            }

            if (string.IsNullOrWhiteSpace(firstRunRequest.UniqueIdentifier))
            {
                throw new ArgumentException("FirstRunRequest.UniqueIdentifier cannot be null or empty");
            }

            if (string.IsNullOrWhiteSpace(firstRunRequest.ProductName))
            {
                throw new ArgumentException("FirstRunRequest.ProductName cannot be null or empty");
            }

            if (string.IsNullOrWhiteSpace(firstRunRequest.ProductVersion))
            {
                throw new ArgumentException("FirstRunRequest.ProductVersion cannot be null or empty");
            }

            if (stillWorkingUpdateFrequencyInMilliseconds < -1)
            {
                throw new ArgumentException("Still working update frequency must be -1 or higher");
            }
        }

        /// <summary>
        /// Raises StatusChanged only when there is a subscriber. Subclasses may override this to
        /// change how status is delivered.
        /// </summary>
        protected virtual void OnStatusChangedEvent(FirstRunEventArgs args)
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, args);
            }
        }

        /// <summary>
        /// WebErrorParser may clear args.Retry for unrecognised failures before the error status is
        /// raised to subscribers.
        /// </summary>
        private void TaskError(object sender, ExceptionEventArgs args)
        {
            var result = WebErrorParser.ParseResult(sender, args);
            OnStatusChangedEvent(new FirstRunEventArgs(result, args.Exception));
        }
    }
}
