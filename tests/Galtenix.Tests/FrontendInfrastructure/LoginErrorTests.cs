using Frontend.Infrastructure.Data;
using Galtenix.Client.Configuration;
using Galtenix.Tests.Support;
using Languages;
using Ninject;
using Npgsql;
using Torvoza.Galtenix.Services;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

/// <summary>
/// A failed direct login (the client's login service from its container) is explained by
/// the container's login error handler, as the login window shows it. The login changes the legacy
/// statics (current connection, kill switch), so it runs in their collection.
/// </summary>
[Collection("VoQueryLegacyTests")]
public class LoginErrorTests
{
    [Theory]
    [InlineData("no_such_database", "postgres", false, "LANG_CONNECTION_ERROR_HEADER", "LANG_LOGIN_INVALID_DATABASE")]
    [InlineData(null, "no_such_role", false, "LANG_CONNECTION_ERROR_HEADER", "LANG_LOGIN_INVALID_PG_CONFIG")]
    [InlineData(null, "postgres", true, "LANG_CONNECTION_ERROR_HEADER", "LANG_CONNECTION_ERROR_CONNECT_TO_SERVER")]
    public void A_failed_login_is_explained_by_its_cause(string? database, string user, bool closedPort, string header, string message)
    {
        var test = new NpgsqlConnectionStringBuilder(TestDatabase.ConnectionString);
        // Nothing listens on port 9 of the loopback address.
        var server = $"{test.Host}:{(closedPort ? 9 : test.Port)}";
        using var kernel = new StandardKernel();
        kernel.Load(new ClientModule(), new Frontend.Infrastructure.DI.FrontendInfrastructureModule());
        var password = new System.Security.SecureString();
        foreach (var c in "pw-typed")
            password.AppendChar(c);

        try
        {
            var error = Assert.ThrowsAny<Exception>(() => kernel.Get<IProjectLoginWithConnectionService>()
                .Login("galtenix-test", user, password, server, database ?? test.Database));
            var explained = kernel.Get<ILoginExceptionHandler>().HandleLoginError(error, password);

            Assert.Equal(Language.GetLang(header), explained.Header);
            Assert.Equal(Language.GetLang(message), explained.ErrorMessage);
            Assert.DoesNotContain("pw-typed", explained.ExceptionDetails ?? "");
        }
        finally
        {
            Torvoza.Galtenix.Library.QueryLegacy.SetKillSwitch(false);
        }
    }
}
