using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// Runs database commands and deals with their database errors.
    /// </summary>
    public interface IDbCommandExecuter
    {
        T Execute<T>(IDbCommand<T> command);

        Task<T> ExecuteAsync<T>(IDbCommand<T> command, CancellationToken cancellationToken = default);
    }
}
