// Stand-in for the SQL proxy server (the client side is 017 Data/SqlProxy): an HttpListener on
// 127.0.0.1 that runs the SQL it is sent on one PostgreSQL connection string.
//   POST sqlproxy/{db}                 run a command (Mode Query, NonQuery or Scalar) -> rows, count or value
//   GET  sqlproxy/{db}/serverinfo      -> the server version
//   POST/PUT/DELETE sqlproxy/{db}/transaction   begin, commit, roll back the one open transaction
// Bodies and replies are JSON with the property names of the client's DTOs; SQL errors come back
// in the reply's Error (status 200), as the client expects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;

namespace SqlProxyServer;

public sealed class SqlProxyServer : IDisposable
{
    private readonly string connectionString;
    private readonly HttpListener listener = new();
    private readonly SemaphoreSlim gate = new(1, 1);
    private NpgsqlConnection transactionConnection;
    private NpgsqlTransaction transaction;

    public SqlProxyServer(string connectionString)
    {
        this.connectionString = connectionString;
        var port = FreePort();
        Address = new Uri($"http://127.0.0.1:{port}/");
        listener.Prefixes.Add(Address.ToString());
    }

    public Uri Address { get; }

    public void Start()
    {
        listener.Start();
        Task.Run(AcceptAsync);
    }

    public void Dispose()
    {
        listener.Close();
        transaction?.Dispose();
        transactionConnection?.Dispose();
    }

    private static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint) probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private async Task AcceptAsync()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception) when (!listener.IsListening)
            {
                return;
            }
            _ = Task.Run(() => HandleAsync(context));
        }
    }

    private async Task HandleAsync(HttpListenerContext context)
    {
        await gate.WaitAsync();
        try
        {
            var segments = context.Request.Url!.AbsolutePath.Trim('/').Split('/');
            if (segments.Length < 2 || segments[0] != "sqlproxy")
            {
                context.Response.StatusCode = 404;
                return;
            }
            var endpoint = segments.Length > 2 ? segments[2] : "";
            var body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
            object reply = endpoint switch
            {
                "serverinfo" => await ServerInfoAsync(),
                "transaction" => await TransactionAsync(context.Request.HttpMethod),
                "" => await ExecuteAsync(JObject.Parse(body)),
                _ => null
            };
            if (reply == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
            context.Response.ContentType = "application/json";
            await context.Response.OutputStream.WriteAsync(bytes);
        }
        catch (Exception e)
        {
            context.Response.StatusCode = 500;
            await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(e.Message));
        }
        finally
        {
            context.Response.Close();
            gate.Release();
        }
    }

    private async Task<object> ServerInfoAsync()
    {
        await using var connection = new NpgsqlConnection(connectionString);
        await connection.OpenAsync();
        return new { Version = connection.PostgreSqlVersion.ToString() };
    }

    private async Task<object> TransactionAsync(string method)
    {
        try
        {
            switch (method)
            {
                case "POST":
                    if (transaction != null)
                        return Error("a transaction is already open", "25001");
                    transactionConnection = new NpgsqlConnection(connectionString);
                    await transactionConnection.OpenAsync();
                    transaction = await transactionConnection.BeginTransactionAsync();
                    break;
                case "PUT":
                    await transaction.CommitAsync();
                    await EndTransactionAsync();
                    break;
                case "DELETE":
                    if (transaction != null)
                        await transaction.RollbackAsync();
                    await EndTransactionAsync();
                    break;
            }
            return new { };
        }
        catch (PostgresException e)
        {
            return Error(e.MessageText, e.SqlState);
        }
    }

    private async Task EndTransactionAsync()
    {
        await (transaction?.DisposeAsync() ?? ValueTask.CompletedTask);
        await (transactionConnection?.DisposeAsync() ?? ValueTask.CompletedTask);
        transaction = null;
        transactionConnection = null;
    }

    private async Task<object> ExecuteAsync(JObject query)
    {
        var ownConnection = transactionConnection == null ? new NpgsqlConnection(connectionString) : null;
        try
        {
            var connection = transactionConnection ?? ownConnection;
            if (ownConnection != null)
                await ownConnection.OpenAsync();
            await using var command = new NpgsqlCommand((string) query["Command"], connection, transaction);
            foreach (var parameter in (query["Parameters"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                command.Parameters.AddWithValue(parameter.Name, ToValue(parameter.Value as JObject));

            switch ((string) query["Mode"])
            {
                case "NonQuery":
                    return new { AffectedRows = await command.ExecuteNonQueryAsync() };
                case "Scalar":
                    var value = await command.ExecuteScalarAsync();
                    return new { Result = value is DBNull ? null : value, DbNull = value is null or DBNull };
                default:
                    await using (var reader = await command.ExecuteReaderAsync())
                    {
                        var columns = Enumerable.Range(0, reader.FieldCount).Select(i => new
                        {
                            Name = reader.GetName(i),
                            Ordinal = i,
                            Type = reader.GetFieldType(i).FullName,
                            AllowDbNull = true,
                            NpgsqlTypeName = reader.GetDataTypeName(i)
                        }).ToList();
                        var rows = new List<object[]>();
                        while (await reader.ReadAsync())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
                        }
                        return new { Columns = columns, Rows = rows };
                    }
            }
        }
        catch (PostgresException e)
        {
            return Error(e.MessageText, e.SqlState, (string) query["Command"]);
        }
        finally
        {
            await (ownConnection?.DisposeAsync() ?? ValueTask.CompletedTask);
        }
    }

    /// <summary>
    /// A parameter arrives as its .NET type name and its JSON value.
    /// </summary>
    private static object ToValue(JObject parameter)
    {
        var value = parameter?["Value"];
        if (value == null || value.Type == JTokenType.Null)
            return DBNull.Value;
        var type = Type.GetType((string) parameter["Type"] ?? "") ?? typeof(string);
        return value.ToObject(type);
    }

    private static object Error(string message, string sqlState, string query = null) =>
        new { Error = new { Message = message, SqlState = sqlState, BaseMessage = message, FullMessage = $"{sqlState}: {message}", Query = query } };
}
