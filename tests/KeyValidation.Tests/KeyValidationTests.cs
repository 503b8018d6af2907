/*
 * Runs KeyValidator and FirstRunNotifier end to end against an ActivationStandIn HTTP server. Each
 * test instance starts its own server and writes activationserver.xml with that server's address;
 * Dispose stops the server and deletes the file. Results arrive through StatusChanged, so the
 * helpers push them into a BlockingCollection and the test thread takes them with timeouts.
 * TakeUntilDone keeps reading until Invalid or Valid. A static constructor registers ShortSleep
 * for IThreadApi, so the retry waits take 20 ms each.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ActivationServer;
using ObsaDex.DependencyInjection;
using ObsaDex.KeyValidation.FirstRun;
using ObsaDex.KeyValidation.SystemApis;
using ObsaDex.KeyValidation.Validation;
using Xunit;

namespace KeyValidation.Tests
{
    /// <summary>
    /// Runs the validator and the first-run notifier against the licence-server stand-in, which
    /// activationserver.xml beside the assembly points them at.
    /// </summary>
    public class KeyValidationTests : IDisposable
    {
        /// <summary>
        /// The file sits beside the KeyValidator assembly, found by turning its CodeBase URI into a
        /// local path, because the validator and notifier read the server address from there.
        /// </summary>
        private static readonly string SettingsFile = Path.Combine(
            Path.GetDirectoryName(new Uri(typeof(KeyValidator).Assembly.CodeBase).LocalPath), "activationserver.xml");

        /// <summary>
        /// Not readonly: RefusedConnectionIsReportedAndRetried replaces it with a server on the
        /// same port, and Dispose then disposes the replacement.
        /// </summary>
        private ActivationStandIn _server = new ActivationStandIn();

        static KeyValidationTests()
        {
            // The product waits 10 s and more between retries; tests wait 20 ms.
            Dependency.DependencyContainer = new UnityContainerAdapter();
            // The static constructor runs once, before any test instance, so every validator and
            // notifier created later resolves ShortSleep.
            Dependency.DependencyContainer.RegisterType<IThreadApi, ShortSleep>();
        }

        public KeyValidationTests()
        {
            PointAt(_server.BaseUri);
        }

        public void Dispose()
        {
            _server.Dispose();
            // Removing the file after each test leaves the next test to write its own server's
            // address.
            File.Delete(SettingsFile);
        }

        [Fact]
        public void KeyIsRefused()
        {
            // With -1 as the still-working frequency, the whole sequence is expected to be a
            // single Invalid, with no StillWorking update before it.
            Assert.Equal(new[] { ValidationResult.Invalid }, Validate(-1));
            var request = Assert.Single(_server.Requests);
            // The server records each request as one string: the method, the path and the JSON
            // body.
            Assert.StartsWith("POST /v/1/activation/validatekey {", request);
            Assert.Contains("\"Key\":\"ABCD-1234\"", request);
        }

        [Theory]
        [InlineData(true, "/v/1/activation/FirstRunWithKey")]
        [InlineData(false, "/v/1/activation/FirstRunWithoutKey")]
        public void FirstRunIsSent(bool withKey, string path)
        {
            // StatusChanged is collected into a BlockingCollection so the test thread can wait up
            // to 20 seconds for the result.
            var results = new BlockingCollection<FirstRunResult>();
            var notifier = new FirstRunNotifier("public", "secret");
            notifier.StatusChanged += (sender, args) => results.Add(args.FirstRunResult);
            var request = new FirstRunRequest("machine-1", "Studio", "1.0");
            if (withKey)
            {
                // The call is not awaited; its outcome is observed only through StatusChanged.
                notifier.SendFirstRunWithKeyAsync(request, -1);
            }
            else
            {
                notifier.SendFirstRunWithoutKeyAsync(request, -1);
            }

            FirstRunResult result;
            Assert.True(results.TryTake(out result, 20000));
            Assert.Equal(FirstRunResult.Success, result);
            Assert.StartsWith("POST " + path + " {", Assert.Single(_server.Requests));
        }

        [Theory]
        [InlineData("", "1.0", "machine-1")]
        [InlineData("Studio", " ", "machine-1")]
        [InlineData("Studio", "1.0", null)]
        public void MissingRequestFieldsAreRefused(string product, string version, string id)
        {
            var validator = new KeyValidator("public", "secret");
            validator.StatusChanged += (sender, args) => { };
            // An empty product, a whitespace version or a null id makes ValidateKeyAsync throw
            // ArgumentException on the calling thread.
            Assert.Throws<ArgumentException>(() =>
                validator.ValidateKeyAsync(new KeyValidationRequest("ABCD-1234", product, version, id, 3), -1));
        }

        [Theory]
        [InlineData(500, ValidationResult.ServerError)]
        [InlineData(407, ValidationResult.ProxyError)]
        [InlineData(200, ValidationResult.PossibleProxyError)]
        public void FailedReplyIsReportedAndRetried(int status, ValidationResult expected)
        {
            // Only the next reply gets the given status. For example, 500 yields ServerError, the
            // validator retries, and the second request gets the normal Invalid answer: two
            // results and two requests.
            _server.FailNext(status);
            Assert.Equal(new[] { expected, ValidationResult.Invalid }, Validate(-1));
            Assert.Equal(2, _server.Requests.Length);
        }

        [Fact]
        public void RefusedConnectionIsReportedAndRetried()
        {
            // The port is kept so the later server listens at the address the settings file
            // already names.
            var port = _server.BaseUri.Port;
            _server.Dispose();
            // Validation starts while nothing listens, so the first result reported is
            // InternetConnectionError, and retries continue in the background.
            var results = ValidateInBackground(-1);
            ValidationResult first;
            Assert.True(results.TryTake(out first, 20000));
            Assert.Equal(ValidationResult.InternetConnectionError, first);

            // Once a server listens on the old port again, a later retry reaches it and the
            // sequence ends with Invalid.
            _server = new ActivationStandIn(port);
            Assert.Equal(ValidationResult.Invalid, TakeUntilDone(results).Last());
        }

        [Fact]
        public void SlowReplyGivesStillWorkingUpdates()
        {
            // The reply is held back 500 ms while updates are requested every 50 ms, so at least
            // one StillWorking is expected before the final Invalid.
            _server.ReplyDelay = 500;
            var results = Validate(50);
            Assert.Contains(ValidationResult.StillWorking, results);
            Assert.Equal(ValidationResult.Invalid, results.Last());
        }

        private static void PointAt(Uri server)
        {
            // The server URI is written in its string form inside the server element.
            File.WriteAllText(SettingsFile, "<activation><server>" + server + "</server></activation>");
        }

        private static ValidationResult[] Validate(int stillWorkingUpdateFrequency)
        {
            return TakeUntilDone(ValidateInBackground(stillWorkingUpdateFrequency)).ToArray();
        }

        private static BlockingCollection<ValidationResult> ValidateInBackground(int stillWorkingUpdateFrequency)
        {
            var results = new BlockingCollection<ValidationResult>();
            var validator = new KeyValidator("public", "secret");
            // The handler is attached before ValidateKeyAsync starts, so no early result is lost.
            validator.StatusChanged += (sender, args) => results.Add(args.ValidationResult);
            validator.ValidateKeyAsync(
                new KeyValidationRequest("ABCD-1234", "Studio", "1.0", "machine-1", 3), stillWorkingUpdateFrequency);
            return results;
        }

        /// <summary>
        /// Collects results until the server's answer (Invalid or Valid) arrives.
        /// </summary>
        private static List<ValidationResult> TakeUntilDone(BlockingCollection<ValidationResult> results)
        {
            var taken = new List<ValidationResult>();
            // One 20-second deadline covers all the takes together, not each take separately.
            var deadline = DateTime.UtcNow.AddSeconds(20);
            ValidationResult result;
            do
            {
                // The remaining time is clamped at 0 because a negative timeout would be rejected,
                // or at -1 would wait forever.
                var wait = (int)Math.Max(0, (deadline - DateTime.UtcNow).TotalMilliseconds);
                // On timeout, the failure message lists the distinct results taken so far.
                Assert.True(results.TryTake(out result, wait), "no answer: " + string.Join(", ", taken.Distinct()));
                taken.Add(result);
            }
            while (result != ValidationResult.Invalid && result != ValidationResult.Valid);
            return taken;
        }

        private class ShortSleep : IThreadApi
        {
            public void Sleep(int sleepTimeInMilliSeconds)
            {
                // Ignores the requested time and always sleeps 20 ms.
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}
