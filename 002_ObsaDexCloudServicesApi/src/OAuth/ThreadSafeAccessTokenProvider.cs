/*
 * Wraps another token provider so that only one token request runs at a time, guarded by a
 * single-slot semaphore. The synchronous call holds the slot across the wrapped call and frees it
 * in finally. The async call takes the slot on a pool thread and frees it when the wrapped task
 * ends. Disposing frees the semaphore.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.OAuth
{
    public class ThreadSafeAccessTokenProvider : IOauth2AccessTokenProvider, IDisposable
    {
        private readonly IOauth2AccessTokenProvider _wrappedProvider;
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private bool isDisposed;

        public ThreadSafeAccessTokenProvider(IOauth2AccessTokenProvider wrappedProvider)
        {
            _wrappedProvider = wrappedProvider;
        }

        public ObsaDexAccessToken GetAccessToken()
        {
            _semaphore.Wait();
            try
            {
                return _wrappedProvider.GetAccessToken();
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public Task<ObsaDexAccessToken> GetAccessTokenAsync()
        {
            return Task.Factory.StartNew(() =>
                                        {
                                            _semaphore.Wait();
                                            Task<ObsaDexAccessToken> getAccessTokenAsync = _wrappedProvider.GetAccessTokenAsync();

                                            // Release runs in a continuation whether the wrapped
                                            // task succeeds, faults or is cancelled, so the slot
                                            // stays held until the request finishes, not just
                                            // until it starts.
                                            getAccessTokenAsync.ContinueWith((t) => _semaphore.Release());
                                            return getAccessTokenAsync;
                                        }).Unwrap();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); 
        }

        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                _semaphore.Dispose();
            }

            isDisposed = true;
        }
    }
}
