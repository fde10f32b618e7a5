using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure;

namespace Desktop.Common.Warmups
{
    public sealed class WarmUpService<TWarmUp> : IWarmUpService<TWarmUp> where TWarmUp : IWarmUp
    {
        private readonly TWarmUp warmUp;

        public WarmUpService(TWarmUp warmUp)
        {
            this.warmUp = warmUp;
        }

        public async Task WarmUpAsync(CancellationToken cancellationToken)
        {
            var stopwatch = Stopwatch.StartNew();
            try
            {
                await warmUp.WarmUpAsync(cancellationToken);
                GaltenixLogger.LogInformation<TWarmUp>("Warm-up done in {0} ms", stopwatch.ElapsedMilliseconds);
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                throw;
            }
            catch (Exception e)
            {
                GaltenixLogger.LogWarning<TWarmUp>("Warm-up failed after {0} ms: {1}", stopwatch.ElapsedMilliseconds, e);
            }
        }
    }
}
