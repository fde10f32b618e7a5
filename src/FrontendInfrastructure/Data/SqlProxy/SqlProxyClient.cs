/*
 * Sends SQL queries, server-info lookups, and transaction and savepoint calls as HTTP requests to
 * a proxy service under sqlproxy/{database}. Each call gets a named HttpClient carrying a bearer
 * token and builds a request with an optional JSON body. Query and transaction calls decode the
 * reply as protobuf or JSON, depending on EnableProtobuf, and wrap it in a result proxy. Each
 * synchronous method blocks on its async counterpart through AsyncContext.Run and passes no
 * cancellation token.
 */
using Frontend.Infrastructure.Data.Extensions;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Frontend.Infrastructure.Extensions;
using Frontend.Infrastructure.Helpers.NitoAsync;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Oidc;
using Frontend.Infrastructure.Options;
using Microsoft.Extensions.Options;
using ProtoBuf;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Data.SqlProxy;

public class SqlProxyClient : ISqlProxyClient
{
    /// <summary>
    /// Resolves to "SqlProxyClient"; GetClientAsync asks the factory for a client registered under
    /// this name.
    /// </summary>
    internal const string HttpClientName = $"{nameof(SqlProxyClient)}";
    /// <summary>
    /// CallSavepointAsync rejects every savepoint name except this one.
    /// </summary>
    private const string FixedSavepointName = "unit_test";
    private readonly ITokenHandler tokenHandler;
    private readonly IOptions<SqlProxyServerOptions> proxyOptions;
    private readonly ISqlProxyRequestExecutor requestExecutor;
    private readonly IHttpClientFactory httpClientFactory;

    public SqlProxyClient(
        ITokenHandler tokenHandler,
        IOptions<SqlProxyServerOptions> proxyOptions,
        ISqlProxyRequestExecutor requestExecutor,
        IHttpClientFactory httpClientFactory)
    {
        this.tokenHandler = tokenHandler;
        this.proxyOptions = proxyOptions;
        this.requestExecutor = requestExecutor;
        this.httpClientFactory = httpClientFactory;
    }

    public SqlExecuteServerInfoDto GetServerInfo(string database) =>
        AsyncContext.Run(() => GetServerInfoAsync(database));

    public async Task<SqlExecuteServerInfoDto> GetServerInfoAsync(string database, CancellationToken cancellationToken = default)
    {
        var client = await GetClientAsync(cancellationToken);
        // Issues GET sqlproxy/{database}/serverinfo with no body and leaves decoding to
        // requestExecutor, so the protobuf setting has no effect here.
        var request = await CreateRequestAsync(database, HttpMethod.Get, "serverinfo",
            content: null, cancellationToken);
        return await requestExecutor.ExecuteAsync<SqlExecuteServerInfoDto>(client, request, cancellationToken);
    }

    public SqlExecuteResultProxy Execute(string database, SqlProxyQueryDto query) =>
        AsyncContext.Run(() => ExecuteAsync(database, query));

    public async Task<SqlExecuteResultProxy> ExecuteAsync(string database, SqlProxyQueryDto query, CancellationToken cancellationToken = default)
    {
        var client = await GetClientAsync(cancellationToken);
        // The empty endpoint posts to sqlproxy/{database}, and the query DTO is always sent as a
        // JSON body.
        var request = await CreateRequestAsync(database, HttpMethod.Post, content: query, cancellationToken: cancellationToken);
        // Only the response encoding depends on this flag; the request body is JSON either way.
        if (proxyOptions.Value.EnableProtobuf)
        {
            var result = await ExecuteProtobufAsync(client, request, cancellationToken);
            return new ProtobufSqlExecuteResultProxy(result);
        }
        else
        {
            var result = await ExecuteJsonAsync(client, request, cancellationToken);
            return new JsonSqlExecuteResultProxy(result);
        }
    }

    public SqlExecuteResultProxy BeginTransaction(string database, string application) =>
        AsyncContext.Run(() => BeginTransactionAsync(database, application));

    /// <summary>
    /// Begin, commit and rollback share one endpoint and differ only by verb: POST, PUT and DELETE
    /// on sqlproxy/{database}/transaction.
    /// </summary>
    public Task<SqlExecuteResultProxy> BeginTransactionAsync(string database, string application, CancellationToken cancellationToken = default) =>
        CallTransactionAsync(database, application, HttpMethod.Post, cancellationToken);

    public SqlExecuteResultProxy CommitTransaction(string database, string application) =>
        AsyncContext.Run(() => CommitTransactionAsync(database, application));

    public Task<SqlExecuteResultProxy> CommitTransactionAsync(string database, string application, CancellationToken cancellationToken = default) =>
        CallTransactionAsync(database, application, HttpMethod.Put, cancellationToken);

    public SqlExecuteResultProxy RollbackTransaction(string database, string application) =>
        AsyncContext.Run(() => RollbackTransactionAsync(database, application));

    public Task<SqlExecuteResultProxy> RollbackTransactionAsync(string database, string application, CancellationToken cancellationToken = default) =>
        CallTransactionAsync(database, application, HttpMethod.Delete, cancellationToken);

    public bool BeginTestSavepoint(string database, string application, string savepointName) =>
        AsyncContext.Run(() => BeginTestSavepointAsync(database, application, savepointName));

    /// <summary>
    /// Savepoints use the same verb mapping on the savepoint endpoint, but they report success as a
    /// bool instead of returning a result proxy.
    /// </summary>
    public Task<bool> BeginTestSavepointAsync(string database, string application, string savepointName, CancellationToken cancellationToken = default) =>
        CallSavepointAsync(database, application, savepointName, HttpMethod.Post, cancellationToken);

    public bool CommitTestSavepoint(string database, string application, string savepointName) =>
        AsyncContext.Run(() => CommitTestSavepointAsync(database, application, savepointName));

    public Task<bool> CommitTestSavepointAsync(string database, string application, string savepointName, CancellationToken cancellationToken = default) =>
        CallSavepointAsync(database, application, savepointName, HttpMethod.Put, cancellationToken);

    public bool RollbackTestSavepoint(string database, string application, string savepointName) =>
        AsyncContext.Run(() => RollbackTestSavepointAsync(database, application, savepointName));

    public Task<bool> RollbackTestSavepointAsync(string database, string application, string savepointName, CancellationToken cancellationToken = default) =>
        CallSavepointAsync(database, application, savepointName, HttpMethod.Delete, cancellationToken);

    private static async Task<HttpRequestMessage> CreateRequestAsync(string database, HttpMethod httpMethod,
        string endpoint = "", object content = default, CancellationToken cancellationToken = default)
    {
        // For example, database "orders" with endpoint "transaction" gives
        // "sqlproxy/orders/transaction", while a blank endpoint gives "sqlproxy/orders". The path
        // is relative, so it resolves against the named client's base address.
        var endpointQuery = string.IsNullOrWhiteSpace(endpoint)
            ? $"sqlproxy/{database}"
            : $"sqlproxy/{database}/{endpoint}";
        var request = new HttpRequestMessage(httpMethod, endpointQuery);
        // A null content, as for serverinfo, leaves the request without a body; otherwise the
        // object is serialized with the default System.Text.Json options and sent as UTF-8 JSON.
        if (content is not null)
        {
            var jsonContent = await content.SerializeAsync(JsonSerializerOptions.Default, cancellationToken);
            request.Content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
        }

        return request;
    }

    private async Task<SqlExecuteResultProxy> CallTransactionAsync(string database, string application, HttpMethod method, CancellationToken cancellationToken = default)
    {
        var client = await GetClientAsync(cancellationToken);
        // The body carries only the application name.
        var request = await CreateRequestAsync(database, method, "transaction", content: AppDto(application), cancellationToken);
        if (proxyOptions.Value.EnableProtobuf)
        {
            var result = await ExecuteProtobufAsync(client, request, cancellationToken);
            return new ProtobufSqlExecuteResultProxy(result);
        }
        else
        {
            var result = await ExecuteJsonAsync(client, request, cancellationToken);
            return new JsonSqlExecuteResultProxy(result);
        }
    }

    private async Task<bool> CallSavepointAsync(string database, string application, string savepointName, HttpMethod method, CancellationToken cancellationToken = default)
    {
        // This guard runs before any token is fetched or request is built, so a wrong name never
        // reaches the server.
        if (savepointName != FixedSavepointName)
        {
            throw new InvalidOperationException("Only use from tests");
        }

        var client = await GetClientAsync(cancellationToken);
        var request = await CreateRequestAsync(database, method, "savepoint", content: AppDto(application), cancellationToken);
        // Uses the executor overload that returns the raw response, so the status can be checked
        // here; the response is disposed when the method exits.
        using var response = await requestExecutor.ExecuteAsync(client, request, cancellationToken);
        // A 404 is reported as false instead of an exception. Any other failure status throws
        // through EnsureSuccessStatusCodeOrThrow, and success returns true.
        if (response.StatusCode == HttpStatusCode.NotFound)
        {
            return false;
        }

        response.EnsureSuccessStatusCodeOrThrow();
        return true;
    }

    private async Task<HttpClient> GetClientAsync(CancellationToken cancellationToken)
    {
        // A client is created and a token fetched on every call. The token goes on this client
        // instance's default headers, so it applies to the request sent with it.
        var httpClient = httpClientFactory.CreateClient(HttpClientName);
        var token = await tokenHandler.GetAsync(cancellationToken);
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return httpClient;
    }

    private async Task<SqlExecuteResultDto> ExecuteJsonAsync(HttpClient client, HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // The response is read as a string and deserialized with Newtonsoft.Json, even though the
        // request body was written with System.Text.Json.
        using var response = await client.SendAsync(request, cancellationToken);
        response.EnsureSuccessStatusCodeOrThrow();
        var jsonResult = await response.Content.ReadAsStringAsync(cancellationToken);
        return Newtonsoft.Json.JsonConvert.DeserializeObject<SqlExecuteResultDto>(jsonResult);
    }

    private async Task<ProtoExecuteResultDto> ExecuteProtobufAsync(HttpClient client, HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // Replaces any Accept values so the server is asked only for protobuf.
        request.Headers.Accept.Clear();
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/x-protobuf"));

        using var response = await client.SendProperlyAsync(request, cancellationToken);
        response.EnsureSuccessStatusCodeOrThrow();
        // The stream belongs to the response, so it is deserialized here before the using
        // declaration disposes the response at method exit.
        var responseStream = await response.Content.ReadAsStreamAsync();
        return Serializer.Deserialize<ProtoExecuteResultDto>(responseStream);
    }

    private SqlProxyApplicationDto AppDto(string application) => new() { ApplicationName = application };
}
