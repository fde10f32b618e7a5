using System.Collections;
using System.Data;
using System.Data.Common;
using Infrastructure.Data;
using Infrastructure.ORM;
using Npgsql;

namespace Galtenix.Tests.InfrastructureTests;

/// <summary>
/// Test helper: an <see cref="ISqlExecuter"/> over one open connection to the test database (the
/// program's own executers live in other parts). Statements fail by throwing.
/// </summary>
internal sealed class NpgsqlTestExecuter : ISqlExecuter, IDisposable
{
    private NpgsqlTransaction? transaction;

    public NpgsqlTestExecuter(NpgsqlConnection connection) => Connection = connection;

    public NpgsqlConnection Connection { get; }

    public List<string> Statements { get; } = new();

    public ISqlServerInfo GetServerInfo() => new ServerInfo(Connection.PostgreSqlVersion);

    public object ExecuteScalar(string command, IParamDictionary parameters)
    {
        using var cmd = Create(command, parameters);
        var value = cmd.ExecuteScalar();
        return value is DBNull ? null! : value!;
    }

    public bool ExecuteToReader(string command, Action<DbDataReader> readAction, IParamDictionary parameters)
    {
        using var cmd = Create(command, parameters);
        using var reader = cmd.ExecuteReader();
        readAction(reader);
        return true;
    }

    public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters)
    {
        using var cmd = Create(command, parameters);
        using var reader = cmd.ExecuteReader();
        var table = new DataTable();
        table.Load(reader);
        return new TableResult(table);
    }

    public bool ExecuteNonQuery(string command, IParamDictionary parameters)
    {
        using var cmd = Create(command, parameters);
        cmd.ExecuteNonQuery();
        return true;
    }

    public ISqlTransaction BeginTransaction()
    {
        transaction = Connection.BeginTransaction();
        return new Transaction(this);
    }

    public void Dispose() => Connection.Dispose();

    private NpgsqlCommand Create(string command, IParamDictionary? parameters)
    {
        Statements.Add(command);
        var cmd = new NpgsqlCommand(command, Connection, transaction);
        foreach (var parameter in parameters ?? new ParamDictionary())
            cmd.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
        return cmd;
    }

    private sealed record ServerInfo(Version ServerVersion) : ISqlServerInfo;

    private sealed class Transaction(NpgsqlTestExecuter owner) : ISqlTransaction
    {
        public bool IsCompleted => owner.transaction == null;
        public void Commit() { owner.transaction!.Commit(); owner.transaction = null; }
        public void Rollback() { owner.transaction!.Rollback(); owner.transaction = null; }
        public void Savepoint(string name) => owner.transaction!.Save(name);
        public void RollbackSavepoint(string name) => owner.transaction!.Rollback(name);
        public void Dispose() { owner.transaction?.Dispose(); owner.transaction = null; }
    }

    private sealed class TableResult(DataTable table) : ISqlEnumerableResult
    {
        private int row;
        public bool Success => true;
        public DbException Error => null!;
        public int RowCount => table.Rows.Count;
        public bool EOF => row >= RowCount;
        public void Skip(int rowsToSkip) => row += rowsToSkip;
        // 1-based, like the program's results: FieldGetObject(1) reads the first column.
        public object FieldGetObject(int colIndex) => Value(table.Rows[row][colIndex - 1]);
        public object FieldGetObjectByName(string name) => Value(table.Rows[row][name]);
        public int FieldGetInt(int colIndex) => Convert.ToInt32(FieldGetObject(colIndex));
        public int FieldGetIntByName(string name) => Convert.ToInt32(FieldGetObjectByName(name));
        public string FieldGetStringByName(string name) => Convert.ToString(FieldGetObjectByName(name)) ?? "";
        public bool FieldGetBoolByName(string name) => Convert.ToBoolean(FieldGetObjectByName(name));
        public DateTime FieldGetDateTimeByName(string name) => Convert.ToDateTime(FieldGetObjectByName(name));
        public byte[] FieldGetBinaryByName(string name) => (byte[])FieldGetObjectByName(name);
        public IEnumerator<DataRow> GetEnumerator() => table.Rows.Cast<DataRow>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() => table.Dispose();
        private static object Value(object value) => value is DBNull ? null! : value;
    }
}

/// <summary>
/// Test helper: the ORM's readers over a <see cref="NpgsqlTestExecuter"/>.
/// </summary>
internal sealed class NpgsqlTestItemBuilderFactory(NpgsqlTestExecuter executer) : IDbItemBuilderFactory
{
    public IDbItemBuilder<TItem> Get<TItem>() where TItem : DbParametricItem, new() =>
        new DbItemBuilder<TItem>(DbItemMapperManager.GetInstance<TItem>(), executer);

    public DbItemBuilder Get(Type itemType) => throw new NotSupportedException();
}
