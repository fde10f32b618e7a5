/*
 * Holds the OIDC access and refresh tokens in static state and refreshes them in the background
 * before they expire. Initialize stores the first token pair and starts a Rotator whose one-shot
 * timer fires one minute before expiry. Each rotation calls the token endpoint with the refresh
 * token, swaps in the new pair and re-arms the timer for the new lifetime. Invalid responses are
 * retried every 10 seconds; repeated failure, or any other exception, goes to the IErrorHandler
 * from the DI container. ClearToken stops the rotator and drops the tokens.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Frontend.Infrastructure.BugReporting;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Oidc.Exceptions;

using IdentityModel.Client;

using Infrastructure;

namespace Frontend.Infrastructure.Oidc
{
    public static class AuthenticatingTokenHolder
    {
        private static Rotator rotator;

        public static bool Initialized { get; private set; }

        /// <summary>
        /// Null before Initialize and after ClearToken.
        /// </summary>
        public static string AccessToken => Tokens?.AccessToken;
        
        private static RefreshingToken Tokens { get; set; }

        public static void Initialize(string tokenEndpoint, string accessToken, TimeSpan expiresIn, string refreshToken)
        {
            Initialized = true;

            Tokens = new RefreshingToken(accessToken, refreshToken);
            rotator = new Rotator(tokenEndpoint, expiresIn);

            GC.KeepAlive(rotator);
        }

        /// <summary>
        /// Does nothing unless initialized. Disposing the rotator stops further timer callbacks; a
        /// rotation already in flight sees the disposed flag and discards its result.
        /// </summary>
        public static void ClearToken()
        {
            if (!Initialized)
                return;

            rotator?.Dispose();
            rotator = null;

            Tokens = null;
            Initialized = false;
        }

        private class RefreshingToken
        {
            public RefreshingToken(string accessToken, string refreshToken)
            {
                AccessToken = accessToken;
                RefreshToken = refreshToken;
            }

            public string AccessToken { get; }
            public string RefreshToken { get; }
        }

        private class Rotator : IDisposable
        {
            private static readonly TimeSpan BufferTime = TimeSpan.FromMinutes(1);
            private static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(10);

            private readonly Timer timer;
            private readonly Uri baseAddress;

            private bool disposed;
            private int attempt = 1;
            
            public Rotator(string tokenEndpoint, TimeSpan expiresIn)
            {
                baseAddress = new Uri(tokenEndpoint);
                // The timer is one-shot (period Infinite) and fires after expiresIn minus one
                // minute; for a 300-second lifetime it fires at 240 seconds. RotateTokenAsync
                // re-arms it after each successful refresh.
                timer = new Timer(Callback, null, expiresIn - BufferTime, Timeout.InfiniteTimeSpan);
            }

            public void Dispose()
            {
                if (disposed)
                    return;

                disposed = true;
                timer.Dispose();
            }

            private void Callback(object state)
            {
                // The timer callback cannot await, so only faults are routed to OnException
                // through the continuation; a successful rotation needs no follow-up.
                RotateTokenAsync().ContinueWith(t => OnException(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            }

            private async Task RotateTokenAsync()
            {
                GaltenixLogger.LogInformation<Rotator>($"Start token rotating");
                
                try
                {
                    // Reads the current refresh token from the outer class's static Tokens, so
                    // rotations always chain from the most recently stored pair.
                    var (refreshingToken, expiresIn) = await GetRefreshTokenAsync(Tokens.RefreshToken).ConfigureAwait(false);

                    // Checked after the network call so that a ClearToken made during the request
                    // does not bring back tokens that were just cleared.
                    if (disposed)
                        return;

                    Tokens = refreshingToken;

                    GaltenixLogger.LogInformation<Rotator>($"Successfully rotated tokens");
                    
                    timer.Change(expiresIn - BufferTime, Timeout.InfiniteTimeSpan);
                    attempt = 1;
                }
                catch (InvalidTokenRefreshException ex)
                {
                    // attempt starts at 1 and is raised after each failure. Calls 1 to 5 fail and
                    // retry (attempt becomes 2 to 6); on the 6th failure attempt is 6, which
                    // exceeds 5, so the exception is rethrown. That gives six calls in all, about
                    // 10 seconds apart.
                    if(attempt > 5)
                    {
                        GaltenixLogger.LogError<Rotator>($"Maximum attempts reached");
                        throw;
                    }

                    attempt++;
                    GaltenixLogger.LogError<Rotator>("Invalid token refresh response: {0}, retrying. Attempt: {1}", ex.Message, attempt);
                    
                    await Task.Delay(RetryDelay).ConfigureAwait(false);
                    // The retry is a nested call, so a final rethrow passes out through every
                    // pending await to the continuation in Callback.
                    await RotateTokenAsync().ConfigureAwait(false);
                }
            }

            private async Task<(RefreshingToken, TimeSpan)> GetRefreshTokenAsync(string refreshToken)
            {
                using var client = new HttpClient { BaseAddress = baseAddress };
                // RequestRefreshTokenAsync posts a refresh_token grant to the token endpoint set
                // as BaseAddress; a new HttpClient is created and disposed for each request.
                var response = await client.RequestRefreshTokenAsync(new RefreshTokenRequest
                {
                    ClientId = "YOUR_CLIENT_ID",
                    ClientSecret = "YOUR_CLIENT_SECRET",
                    Scope = "offline_access dr-std",
                    RefreshToken = refreshToken
                });

                // An error response becomes InvalidTokenRefreshException, the only exception type
                // that triggers a retry.
                if (response.IsError)
                    throw new InvalidTokenRefreshException(response.Exception);

                // ExpiresIn is given in seconds and becomes the next lifetime passed to
                // timer.Change.
                return (new RefreshingToken(response.AccessToken, response.RefreshToken), TimeSpan.FromSeconds(response.ExpiresIn));
            }
            
            private void OnException(AggregateException exception)
            {
                GaltenixLogger.LogError<Rotator>("Unexpected exception occured on token rotation: {0}", exception?.Message);
                // The handler is resolved from the DI container at the time of the fault, because
                // Rotator receives no dependencies.
                global::Frontend.Infrastructure.DI.Container.Instance.Get<IErrorHandler>().HandleException(exception);
            }
        }
    }
}
