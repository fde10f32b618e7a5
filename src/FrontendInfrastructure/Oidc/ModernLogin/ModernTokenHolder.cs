/*
 * Keeps an access/refresh token pair alive by refreshing it on a timer before it expires, and
 * reports state changes through IModernTokenExpireEvents. Initialize stores a SlidingToken and
 * arms the nested Scheduler. Each timer tick refreshes only once the token is within
 * Intervals.Buffer of expiry. HandleResult then swaps in the new token, retries after the error
 * interval, or drops the token and requests reauthentication. Reading AccessToken also checks
 * expiry; once the token has run out, it marks the holder as reviving and asks for an immediate
 * refresh.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Infrastructure;
using Infrastructure.Tasks;

namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    internal class ModernTokenHolder : IModernTokenHolder, IDisposable
    {
        private readonly Scheduler scheduler;
        private readonly IModernTokenExpireEvents events;
        /// <summary>
        /// Guards the check-then-set of Reviving, which both AccessToken readers and the timer
        /// callback perform.
        /// </summary>
        private readonly object reviveLock = new object();

        public ModernTokenHolder(IRefreshService refreshService, IModernTokenExpireEvents events) : this(refreshService, events, Intervals.Default)
        {
        }

        internal ModernTokenHolder(IRefreshService refreshService, IModernTokenExpireEvents events, Intervals intervals)
        {
            this.scheduler = new Scheduler(this, refreshService, intervals);
            this.events = events;
        }

        /// <summary>
        /// True from Initialize until Deinitialize or an unrecoverable refresh clears the token.
        /// </summary>
        public bool InUse => this.Token != null;

        public bool HasValidToken => this.Token?.Expired == false;

        private SlidingToken Token { get; set; }
        
        /// <summary>
        /// Set when an expired token is first seen, and cleared by the next successful refresh or
        /// by Initialize.
        /// </summary>
        private bool Reviving { get; set; }

        internal string AccessToken
        {
            get
            {
                // Runs before the read; the string returned may still be the expired one while the
                // refresh is running.
                this.CheckIfExpired();

                return this.Token?.AccessToken;
            }
        }

        public void Initialize(string accessToken, TimeSpan expiresIn, string refreshToken)
        {
            // Reset because a fresh token needs no revival; a refresh still in flight for the old
            // token is dropped when it returns, since the reference no longer matches.
            this.Reviving = false;
            this.Token = new SlidingToken(accessToken, expiresIn, refreshToken);
            // The first tick comes after DefaultInterval, which is 30 seconds with
            // Intervals.Default.
            this.scheduler.ScheduleDefaultInterval();
        }

        public void Deinitialize()
        {
            if (!this.InUse)
            {
                return;
            }
            
            // Disarms the timer so no further scheduled refresh runs for the dropped token.
            this.scheduler.ClearSchedule();
            this.Token = null;
        }

        public void Dispose()
        {
            this.scheduler.Dispose();
        }

        private void UpdateToken(SlidingToken token)
        {
            // Read before the token is replaced, so Revived is raised only when this refresh ends
            // a revive.
            var exchanging = this.Reviving;
            this.Token = token;
            if (exchanging)
            {
                // Has been revived and can now be used
                this.Reviving = false;
                this.WrapEvent(() => this.events.Revived());
            }
        }

        private void RequestReauthentication()
        {
            // Setting token to null here will immediately stop revive
            // if there are a current async call. This means that the
            // revive process has been stopped only because of an error.
            this.Token = null;
            this.WrapEvent(() => this.events.RequestingReauthentication());
        }

        private void CheckIfExpired()
        {
            if (!this.InUse)
            {
                return;
            }
            // Need to start reviving?
            lock (this.reviveLock)
            {
                if (this.ShouldStartReviving())
                {
                    // This state makes all clients hang until revived
                    this.StartReviving();
                    // Schedule immediate revive
                    this.scheduler.TryScheduleImmediate();
                }
            }
        }

        private bool ShouldStartReviving()
        {
            // The Reviving check stops a second caller or tick from raising Expired again for the
            // same expiry.
            return this.Token.Expired && !this.Reviving;
        }

        private void StartReviving()
        {
            this.Reviving = true;
            this.WrapEvent(() => this.events.Expired());
        }

        private void WrapEvent(Action action)
        {
            // Runs the handler on the thread pool, so the caller, which may be holding reviveLock,
            // never waits on event handlers.
            Task.Run(() => action.Invoke()).Ignore();
        }

        internal class Intervals
        {
            public Intervals(TimeSpan buffer, TimeSpan defaultInterval, TimeSpan errorInterval)
            {
                this.Buffer = buffer;
                this.DefaultInterval = defaultInterval;
                this.ErrorInterval = errorInterval;
            }

            public TimeSpan Buffer { get; }
            public TimeSpan DefaultInterval { get; }
            public TimeSpan ErrorInterval { get; }

            /// <summary>
            /// Defaults: refresh once the token is within 2 minutes of expiry, check every 30
            /// seconds, and retry 5 seconds after a recoverable failure.
            /// </summary>
            internal static readonly Intervals Default = new Intervals(
                TimeSpan.FromMinutes(2),
                TimeSpan.FromSeconds(30),
                TimeSpan.FromSeconds(5));
        }

        private sealed class Scheduler : IDisposable
        {
            private readonly Timer timer;
            private readonly ModernTokenHolder holder;
            private readonly IRefreshService refresher;
            private readonly Intervals intervals;

            private bool disposed;

            internal Scheduler(ModernTokenHolder holder, IRefreshService refresher, Intervals intervals)
            {
                // Created disarmed; because the period is infinite, the timer fires once per
                // Change call, and each tick rearms it as needed.
                this.timer = new Timer(this.OnTimerDue, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                this.holder = holder;
                this.refresher = refresher;
                this.intervals = intervals;
            }

            public void Dispose()
            {
                if (this.disposed)
                {
                    return;
                }

                this.disposed = true;
                this.timer.Dispose();
            }

            internal void TryScheduleImmediate()
            {
                // A refresh already in flight will end the revive, so a second request is not
                // started.
                if (this.refresher.Refreshing)
                {
                    return;
                }

                // Disarms the timer so a pending tick does not start a parallel refresh.
                this.ClearSchedule();
                Task.Run(() => this.OnTimerDue(null)).Ignore();
            }

            internal void ScheduleDefaultInterval()
            {
                this.timer.Change(this.intervals.DefaultInterval, Timeout.InfiniteTimeSpan);
            }

            internal void ClearSchedule()
            {
                this.timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }

            private void ScheduleErrorInterval()
            {
                this.timer.Change(this.intervals.ErrorInterval, Timeout.InfiniteTimeSpan);
            }

            private void OnTimerDue(object state)
            {
                this.OnTimerDueAsync().Ignore();
            }

            private async Task OnTimerDueAsync()
            {
                // Example: a token issued for 600 seconds at 12:00:00 expires at 12:10:00; ticks
                // before 12:08:00 only rearm the timer, and the first tick after that refreshes
                // while the token is still valid.
                if (!this.holder.Token.ExpiresIn(this.intervals.Buffer))
                {
                    this.ScheduleDefaultInterval();
                    return;
                }
                
                // The token may have run out between ticks; in that case Reviving is set here too,
                // and Expired is raised once.
                lock (this.holder.reviveLock)
                {
                    if (this.holder.ShouldStartReviving())
                    {
                        this.holder.StartReviving();
                    }
                }

                GaltenixLogger.LogInformation<Scheduler>("Start refreshing");
                var token = this.holder.Token;
                var result = await this.refresher.RefreshAsync(token.RefreshToken).ConfigureAwait(false);
                
                // Initialize, Deinitialize or an unrecoverable result may have replaced the token
                // during the await; a stale result is dropped without rearming the timer.
                if (!ReferenceEquals(this.holder.Token, token))
                {
                    return;
                }

                HandleResult(result);
            }

            private void HandleResult(RefresherResult result)
            {
                switch (result.Status)
                {
                    case RefreshStatus.Success:
                        GaltenixLogger.LogInformation<Scheduler>("Refresh succeeded, scheduling timer with default interval");
                        this.holder.UpdateToken(result.Token);
                        this.ScheduleDefaultInterval();
                        break;

                    case RefreshStatus.UnrecoverableError:
                        GaltenixLogger.LogError<Scheduler>("Refresh failed, cannot recover");
                        // The timer is left disarmed; only a new Initialize restarts refreshing.
                        this.holder.RequestReauthentication();
                        break;

                    default:
                        GaltenixLogger.LogError<Scheduler>("Refresh failed, but might recover, scheduling timer with error interval");
                        // Recoverable failures retry after ErrorInterval until the token is
                        // replaced or an unrecoverable result arrives.
                        this.ScheduleErrorInterval();
                        break;
                }
            }
        }
    }
}
