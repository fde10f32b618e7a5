using System.Threading;
using System.Threading.Tasks;
using Frontend.Infrastructure.Helpers;
using Frontend.Infrastructure.Login;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

public class LoginProviderTests
{
    private sealed class ScriptedLogin : LoginProvider
    {
        public bool Accept;
        public int Logouts;

        public ScriptedLogin(ILoginStatus status) : base(null, status)
        {
        }

        public override Task<bool> LoginOnlyAsync(CancellationToken cancellationToken) => Task.FromResult(Accept);

        public override Task LogOutOnlyAsync(CancellationToken cancellationToken)
        {
            Logouts++;
            return Task.CompletedTask;
        }
    }

    [Fact]
    public async Task A_refused_login_leaves_the_status_logged_out_and_a_logout_then_does_nothing()
    {
        var status = new LoginStatus();
        var provider = new ScriptedLogin(status) { Accept = false };

        Assert.False(await provider.NotifyAndLoginAsync());
        Assert.False(status.IsLoggedIn);

        await provider.NotifyAndLogoutAsync();
        Assert.Equal(0, provider.Logouts);
    }

    [Fact]
    public async Task A_login_marks_the_status_and_only_the_first_logout_after_it_logs_out()
    {
        var status = new LoginStatus();
        var provider = new ScriptedLogin(status) { Accept = true };

        Assert.True(await provider.NotifyAndLoginAsync());
        Assert.True(status.IsLoggedIn);

        await provider.NotifyAndLogoutAsync();
        await provider.NotifyAndLogoutAsync();
        Assert.Equal(1, provider.Logouts);
        Assert.False(status.IsLoggedIn);
    }
}
