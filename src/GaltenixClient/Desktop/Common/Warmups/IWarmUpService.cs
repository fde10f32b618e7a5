using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Warmups
{
    /// <summary>
    /// Runs the warm-up TWarmUp. A warm-up only saves time later: its failure is logged and does
    /// not stop the start.
    /// </summary>
    public interface IWarmUpService<TWarmUp> where TWarmUp : IWarmUp
    {
        Task WarmUpAsync(CancellationToken cancellationToken);
    }
}
