using System;
using System.Data.Common;
using System.Threading.Tasks;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data
{
    /// <summary>
    /// Builds the commands of an executer.
    /// </summary>
    public interface IDbCommandFactory
    {
        IDbCommand<ISqlEnumerableResult> CreateQueryCommand(string command, IParamDictionary parameters, ISqlTransaction transaction);

        IDbCommand<bool> CreateNonQueryCommand(string command, IParamDictionary parameters, ISqlTransaction transaction);

        IDbCommand<bool> CreateReaderCommand(string command, Action<DbDataReader> readAction, IParamDictionary parameters, ISqlTransaction transaction);

        IDbCommand<bool> CreateReaderCommand(string command, Func<DbDataReader, Task> readTask, IParamDictionary parameters, ISqlTransaction transaction);

        IDbCommand<object> CreateScalarCommand(string command, IParamDictionary parameters, ISqlTransaction transaction);
    }
}
