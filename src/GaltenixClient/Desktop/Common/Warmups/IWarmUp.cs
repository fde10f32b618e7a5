using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Warmups
{
    /// <summary>
    /// Work done ahead of need at one point of the start (e.g. before the login), so that the first
    /// use is quick.
    /// </summary>
    public interface IWarmUp
    {
        Task WarmUpAsync(CancellationToken cancellationToken);
    }
}
