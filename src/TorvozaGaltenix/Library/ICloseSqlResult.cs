/*
 * Internal contract for a SQL result that can be released by calling Close.
 */
using Frontend.Infrastructure.Data;
using Infrastructure;
using Infrastructure.Data;
using Npgsql;
using NpgsqlTypes;

namespace Torvoza.Galtenix.Library
{
    internal interface ICloseSqlResult
    {
        void Close();
    }
}
