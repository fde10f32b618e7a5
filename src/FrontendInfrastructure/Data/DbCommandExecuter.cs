using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// Runs a command; a database error goes to the error handler, and when the handler has dealt
    /// with it the command yields its default value (false, null), else the error is rethrown.
    /// </summary>
    public sealed class DbCommandExecuter : IDbCommandExecuter
    {
        private readonly ISqlExecuterErrorHandler errorHandler;
        private readonly Func<ISqlReadExecuter> readExecuter;

        public DbCommandExecuter(ISqlExecuterErrorHandler errorHandler, Func<ISqlReadExecuter> readExecuter)
        {
            this.errorHandler = errorHandler;
            this.readExecuter = readExecuter;
        }

        public T Execute<T>(IDbCommand<T> command)
        {
            try
            {
                return command.Execute();
            }
            catch (DbException exception) when (errorHandler.HandleError(exception, readExecuter(), command.Transaction))
            {
                return default;
            }
        }

        public async Task<T> ExecuteAsync<T>(IDbCommand<T> command, CancellationToken cancellationToken = default)
        {
            try
            {
                return await command.ExecuteAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (DbException exception) when (errorHandler.HandleError(exception, readExecuter(), command.Transaction))
            {
                return default;
            }
        }
    }
}
