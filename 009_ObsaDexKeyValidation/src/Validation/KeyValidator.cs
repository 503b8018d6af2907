/*
 * Validates a key through the activation API in the background and reports each stage through the
 * StatusChanged event. The constructor makes sure the shared container can supply an
 * IBackgroundTask, checks both API keys and builds the activation client for the URL from
 * BaseServerUrlProvider. ValidateKeyAsync checks the request, wires the background task's Done,
 * Error and StillWorkingUpdate events to StatusChanged, and hands it a function that calls the
 * activation API; errors become ValidationEventArgs through WebErrorParser.
 */
using System;
using ObsaDex.DependencyInjection;
using ObsaDex.KeyValidation.SystemApis;

namespace ObsaDex.KeyValidation.Validation
{
    public class KeyValidator
    {
        private readonly ActivationApi _activationApi;

        public event EventHandler<ValidationEventArgs> StatusChanged;

        public KeyValidator(string apiPublicKey, string apiSecretKey)
        {
            // Runs before the key checks, so the container is set up even if the constructor then
            // throws.
            EnsureDependenciesAreSetup();

            if (String.IsNullOrWhiteSpace(apiPublicKey))
            {
                throw new ArgumentException("Api Public key must be specified.");
            }
            if (String.IsNullOrWhiteSpace(apiSecretKey))
            {
                throw new ArgumentException("Api Secret key must be specified.");
            }

            var serverUrlProvider = new BaseServerUrlProvider(new SystemFileReader());
            Uri serverUrl = serverUrlProvider.GetServerUrl();
            _activationApi = new ActivationApi(apiPublicKey, apiSecretKey, serverUrl);
        }

        private static void EnsureDependenciesAreSetup()
        {
            if (Dependency.DependencyContainer == null)
            {
                Dependency.DependencyContainer = new UnityContainerAdapter();
            }

            // Unity throws ResolutionFailedException when nothing is registered; only then is
            // BackgroundTask<ValidationEventArgs> registered, keeping any earlier registration.
            try
            {
                Dependency.DependencyContainer.Resolve<IBackgroundTask<ValidationEventArgs>>();
            }
            catch (Unity.ResolutionFailedException)
            {
                Dependency.DependencyContainer.RegisterType<IBackgroundTask<ValidationEventArgs>, BackgroundTask<ValidationEventArgs>>();
            }
        }

        /// <summary>
        /// Asynchronously validate a given key. While requests are pending StillWorking messages. Clients
        /// are expected to process events within the KeyStatusChanged event.
        /// </summary>
        /// <exception>Throws an ArgumentException if any validation information is not set</exception>
        public void ValidateKeyAsync(KeyValidationRequest request, int stillWorkingUpdateFrequencyInMilliseconds)
        {
            ValidateParameters(request, stillWorkingUpdateFrequencyInMilliseconds);

            // The handlers below run on the background task's threads, so StatusChanged is raised
            // off the calling thread.
            var backgroundMethodRunner = Dependency.DependencyContainer.Resolve<IBackgroundTask<ValidationEventArgs>>();
            backgroundMethodRunner.Done += (sender, args) => OnStatusChanged(args);
            backgroundMethodRunner.Error += TaskError;
            backgroundMethodRunner.StillWorkingUpdate += (sender, args) => OnStatusChanged(ValidationResult.StillWorking);

            // The request is captured by the closure and read only when the background task runs
            // the function, again on each retry.
            Func<ValidationEventArgs> validationWork = () => new ValidationEventArgs(_activationApi.ValidateKey(request));
            backgroundMethodRunner.DoWorkWithStillWorkingUpdatesAndRetries(validationWork, stillWorkingUpdateFrequencyInMilliseconds);
        }

        /// <summary>
        /// Maps the exception through WebErrorParser to an ErrorResult and reports it together with
        /// the exception's text.
        /// </summary>
        public void TaskError(object sender, ExceptionEventArgs args)
        {
            var errorResult = WebErrorParser.ParseResult(sender, args);
            OnStatusChanged(new ValidationEventArgs(errorResult, args.Exception));
        }

        /// <exception>Throws an ArgumentException if any validation information is not set</exception>
        private void ValidateParameters(KeyValidationRequest request, int stillWorkingUpdateFrequencyInMilliseconds)
        {
            // Checks run in this order, so a null request fails first, and -1 is accepted as the
            // frequency meaning no still-working updates.
            if (request == null)
            {
                throw new ArgumentNullException("request", "KeyValidationRequest cannot be null");
            }
            if (stillWorkingUpdateFrequencyInMilliseconds < -1)
            {
                throw new ArgumentException("Still working update frequency must be -1 or higher");
            }
            if (String.IsNullOrWhiteSpace(request.ProductName))
            {
                throw new ArgumentException("KeyValidationRequest.Product must be set and non-whitespace");
            }
            if (String.IsNullOrWhiteSpace(request.ProductVersion))
            {
                throw new ArgumentException("KeyValidationRequest.Version must be set and non-whitespace");
            }
            if (String.IsNullOrWhiteSpace(request.UniqueIdentifier))
            {
                throw new ArgumentException("KeyValidationRequest.UniqueIdentifier must be set and non-whitespace");
            }
            // OnStatusChanged invokes StatusChanged without a null check, so this check has to
            // pass before any work starts.
            if (StatusChanged == null)
            {
                throw new InvalidOperationException("StatusChanged event handler must be set");
            }
        }

        private void OnStatusChanged(ValidationEventArgs args)
        {
            StatusChanged(this, args);
        }

        private void OnStatusChanged(ValidationResult validationResult)
        {
            OnStatusChanged(new ValidationEventArgs(validationResult));
        }
    }
}
