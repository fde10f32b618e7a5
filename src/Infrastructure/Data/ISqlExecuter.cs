using System.Threading;
using System.Threading.Tasks;

namespace Infrastructure.Data
{
    /// <summary>
    /// Runs SQL against the database: queries into a buffered result, statements, and
    /// transactions. SQL takes its values as <c>:name</c> parameters from the dictionary.
    /// </summary>
    public interface ISqlExecuter : ISqlReadExecuter
    {
        ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters);

        Task<ISqlEnumerableResult> ExecuteQueryAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
            => Task.FromResult(ExecuteQuery(command, parameters));

        /// <summary>
        /// True when the statement ran without error.
        /// </summary>
        bool ExecuteNonQuery(string command, IParamDictionary parameters);

        Task<bool> ExecuteNonQueryAsync(string command, IParamDictionary parameters, CancellationToken cancellationToken = default)
            => Task.FromResult(ExecuteNonQuery(command, parameters));

        /// <summary>
        /// Begins a transaction; the statements run through this executer take part in it until
        /// it is committed or rolled back.
        /// </summary>
        ISqlTransaction BeginTransaction();

        Task<ISqlTransaction> BeginTransactionAsync(CancellationToken cancellationToken = default)
            => Task.FromResult(BeginTransaction());
    }

    /// <summary>
    /// An executer that throws on a database error instead of showing it.
    /// </summary>
    public interface ISqlExecuterThrows : ISqlExecuter
    {
    }
}
