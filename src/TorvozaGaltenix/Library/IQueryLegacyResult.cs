/*
 * Extends ISqlEnumerableResult with an error description, a double read by field name, and the
 * full result as a DataTable.
 */
using System.Data;
using Frontend.Infrastructure.Data;
using Infrastructure;
using Infrastructure.Data;
using Npgsql;
using NpgsqlTypes;

namespace Torvoza.Galtenix.Library
{
    public interface IQueryLegacyResult: ISqlEnumerableResult
    {
        SqlError ErrorDescription { get; }

        double FieldGetDoubleByName(string name);

        DataTable GetResultTable();
    }
}
