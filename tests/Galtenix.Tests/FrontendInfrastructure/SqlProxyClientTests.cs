using System.Data.Common;
using Frontend.Infrastructure.Data.SqlProxy;
using Frontend.Infrastructure.Data.SqlProxy.Commands;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Oidc;
using Frontend.Infrastructure.Options;
using Galtenix.Client.Configuration;
using Galtenix.Tests.GaltenixClient;
using Galtenix.Tests.Support;
using Infrastructure.Data;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Ninject;
using Ninject.Modules;
using Xunit;
using ProxyServer = SqlProxyServer.SqlProxyServer;

namespace Galtenix.Tests.FrontendInfrastructure;

/// <summary>The SQL proxy client against the stand-in proxy server over the test database.</summary>
[Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
public sealed class SqlProxyClientTests : IDisposable
{
    private readonly ProxyServer server = new(TestDatabase.ConnectionString);
    private readonly SqlProxyClient client;
    private readonly SqlProxyExecutorOptionsForClient options = new("galtenix_test", "tests");

    private sealed class Token : ITokenHandler
    {
        public Task<string> GetAsync(CancellationToken cancellationToken = default) => Task.FromResult("token");
    }

    private sealed class NoDialogs : Frontend.Infrastructure.Oidc.ModernLogin.IModernTokenExpireEvents
    {
        public void Expired() { }
        public void Revived() { }
        public void RequestingReauthentication() { }
    }

    public SqlProxyClientTests()
    {
        server.Start();
        var services = new ServiceCollection();
        services.AddHttpClient(SqlProxyClient.HttpClientName, c => c.BaseAddress = server.Address);
        var httpClients = services.BuildServiceProvider().GetRequiredService<IHttpClientFactory>();
        client = new SqlProxyClient(new Token(),
            Microsoft.Extensions.Options.Options.Create(new SqlProxyServerOptions { SqlProxyUrl = server.Address.ToString() }),
            new SqlProxyRequestExecutor(), httpClients);
    }

    public void Dispose() => server.Dispose();

    private SqlProxyQueryDto Query(SqlExecuteMode mode, string sql, Dictionary<string, object> parameters = null) => new()
    {
        ApplicationName = "tests",
        Mode = mode,
        Command = sql,
        Parameters = parameters?.ToDictionary(p => p.Key, p => new SqlExecuteParameterDto { Type = p.Value.GetType().FullName, Value = p.Value })
    };

    // After the web sign-in (ProjectLoginWithOidcService sets the proxy's database and the
    // token) the client's container makes the proxy executer over SqlProxyClient, the cookie HTTP
    // client factory and the token handler, and SQL runs through the proxy.
    [Fact]
    public void After_the_web_sign_in_the_containers_proxy_executer_runs_sql_through_the_proxy()
    {
        using var kernel = new ContainerCreator().CreateContainer();
        foreach (var module in ClientContainerTests.LoadableTypes(typeof(IoCModule).Assembly)
                     .Where(t => typeof(IoCModule).IsAssignableFrom(t) && !t.IsAbstract)
                     .Select(t => (NinjectModule)Activator.CreateInstance(t)))
        {
            ClientContainerTests.TryLoad(kernel, module);
        }

        // The token events show WPF dialogs; the sign-in's SqlProxyServerOptionsMapper.SetInstance
        // also reads the Windows registry.
        kernel.Rebind<Frontend.Infrastructure.Oidc.ModernLogin.IModernTokenExpireEvents>().ToConstant(new NoDialogs());
        kernel.Rebind<IOptions<SqlProxyServerOptions>>().ToConstant(Options.Create(new SqlProxyServerOptions { SqlProxyUrl = server.Address.ToString() }));
        Torvoza.Galtenix.SQL.SqlProxyExecutorOptionsForClient.Instance = new Torvoza.Galtenix.SQL.SqlProxyExecutorOptionsForClient("galtenix_test", "tests");
        kernel.Get<Frontend.Infrastructure.Oidc.ModernLogin.IModernTokenHolder>().Initialize("token", TimeSpan.FromHours(1), "refresh");
        try
        {
            var executer = kernel.Get<SqlProxyWriteExecuter>();

            Assert.Equal(6L, Convert.ToInt64(executer.ExecuteScalar("SELECT sum(n) FROM generate_series(1, :n) AS n", new ParamDictionary { { "n", 3 } })));
        }
        finally
        {
            Torvoza.Galtenix.SQL.SqlProxyExecutorOptionsForClient.Instance = null;
            kernel.Get<Frontend.Infrastructure.Oidc.ModernLogin.IModernTokenHolder>().Deinitialize();
        }
    }

    [Fact]
    public async Task A_query_sent_through_the_proxy_comes_back_as_typed_rows()
    {
        Assert.False(string.IsNullOrEmpty((await client.GetServerInfoAsync("galtenix_test")).Version));

        var rows = new List<(int, string, DateTime, bool)>();
        var command = new SqlReaderCommand(
            Query(SqlExecuteMode.Query, "SELECT n, 'row ' || n AS name, TIMESTAMP '2024-01-02' + n * INTERVAL '1 day' AS day, NULLIF(n, 2) AS not_two FROM generate_series(1, :count) AS n ORDER BY n",
                new() { ["count"] = 3 }),
            (DbDataReader reader) =>
            {
                while (reader.Read())
                    rows.Add((reader.GetInt32(0), reader.GetString(reader.GetOrdinal("NAME")), reader.GetDateTime(2), reader.IsDBNull(3)));
            },
            null, client, options);

        Assert.True(command.Execute());
        // A NULL comes back as one: the reader tells it before a typed getter reads it.
        Assert.Equal(new[] { (1, "row 1", new DateTime(2024, 1, 3), false), (2, "row 2", new DateTime(2024, 1, 4), true), (3, "row 3", new DateTime(2024, 1, 5), false) }, rows);
    }

    [Fact]
    public async Task A_rolled_back_transaction_leaves_nothing_and_an_sql_error_becomes_a_proxy_exception()
    {
        var projectId = "proxy-" + Guid.NewGuid().ToString("N");
        var transaction = new BeginTransactionCommand(client, options).Execute();
        await client.ExecuteAsync("galtenix_test", Query(SqlExecuteMode.NonQuery, "INSERT INTO user_log (project_id, client) VALUES (:p, 'tests')", new() { ["p"] = projectId }));
        transaction.Rollback();

        var count = new SqlScalarCommand(Query(SqlExecuteMode.Scalar, "SELECT count(*) FROM user_log WHERE project_id = :p", new() { ["p"] = projectId }), null, client, options).Execute();
        Assert.Equal(0L, Convert.ToInt64(count));

        var error = Assert.Throws<SqlProxyDbException>(() =>
            new SqlScalarCommand(Query(SqlExecuteMode.Scalar, "SELECT * FROM no_such_table"), null, client, options).Execute());
        Assert.Equal("42P01", error.SqlState);
    }
}
