using System.Data.Common;
using Domain;
using Frontend.Infrastructure;
using Frontend.Infrastructure.DI;
using Ninject;
using Galtenix.Tests.Support;
using Infrastructure;
using Infrastructure.Data;
using Npgsql;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

public class LoginLoggerTests
{
    private sealed class Project : IProject
    {
        public string Id { get; init; }
        public string DatabaseName => "galtenix";
        public string ServerName => "localhost";
    }

    /// <summary>Runs statements on the test database, binding the named parameters.</summary>
    private sealed class TestDatabaseExecuter : ISqlExecuter
    {
        public bool ExecuteNonQuery(string command, IParamDictionary parameters)
        {
            using var connection = TestDatabase.Open();
            using var sql = new NpgsqlCommand(command, connection);
            foreach (var (name, value) in parameters)
                sql.Parameters.AddWithValue(name, value ?? DBNull.Value);
            sql.ExecuteNonQuery();
            return true;
        }

        public ISqlEnumerableResult ExecuteQuery(string command, IParamDictionary parameters) => throw new NotSupportedException();
        public ISqlTransaction BeginTransaction() => throw new NotSupportedException();
        public object ExecuteScalar(string command, IParamDictionary parameters) => throw new NotSupportedException();
        public bool ExecuteToReader(string command, Action<DbDataReader> readAction, IParamDictionary parameters) => throw new NotSupportedException();
        public ISqlServerInfo GetServerInfo() => throw new NotSupportedException();
    }

    [Fact]
    public async Task Each_project_login_writes_a_user_log_row_with_the_client_and_its_version()
    {
        var projectId = "P-" + Guid.NewGuid().ToString("N");
        // After the login the client takes the logger from the container, over the opened project.
        using var kernel = new StandardKernel(new FrontendInfrastructureModule());
        kernel.Bind<ISqlExecuter>().ToConstant(new TestDatabaseExecuter());
        kernel.Bind<IProject>().ToConstant(new Project { Id = projectId });
        kernel.Bind<IUser>().ToConstant(new User("anna", new Dictionary<string, PermissionLevel>(), new Dictionary<string, string>()));
        var logger = kernel.Get<ILoginLogger>();

        logger.LogProjectLogin(new Project { Id = projectId });
        await logger.LogProjectLoginAsync(new Project { Id = projectId });

        using var connection = TestDatabase.Open();
        using var query = new NpgsqlCommand("SELECT client FROM user_log WHERE project_id = @p", connection);
        query.Parameters.AddWithValue("p", projectId);
        var clients = new List<string>();
        using (var reader = query.ExecuteReader())
            while (reader.Read())
                clients.Add(reader.GetString(0));
        Assert.Equal(2, clients.Count);
        Assert.All(clients, client => Assert.Equal("Galtenix " + GaltenixInfo.GetVersion(), client));
    }
}
