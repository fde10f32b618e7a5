using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.Warmups;
using Infrastructure.Data;

namespace Galtenix.Client.Warmup
{
    /// <summary>
    /// After the login, beside the module initialization: the first round trip to the database
    /// (its server information, which the executers keep) is made off the UI thread.
    /// </summary>
    public sealed class ClientWarmUp : IWarmUp
    {
        private readonly ISqlReadExecuter executer;

        public ClientWarmUp(ISqlReadExecuter executer)
        {
            this.executer = executer;
        }

        public Task WarmUpAsync(CancellationToken cancellationToken)
        {
            return Task.Run(() => _ = executer.ServerInfo, cancellationToken);
        }
    }
}
