using System.Collections.Concurrent;
using Frontend.Infrastructure.Oidc.ModernLogin;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

public class ModernTokenHolderTests
{
    private sealed class Refresher : IRefreshService
    {
        public readonly ConcurrentQueue<string> Requests = new();
        public bool Refreshing => false;

        public Task<RefresherResult> RefreshAsync(string refreshToken)
        {
            Requests.Enqueue(refreshToken);
            return Task.FromResult(new RefresherResult(RefreshStatus.Success, new SlidingToken("access-2", TimeSpan.FromHours(1), "refresh-2")));
        }
    }

    private sealed class Events : IModernTokenExpireEvents
    {
        public readonly ConcurrentQueue<string> Raised = new();
        public void Expired() => Raised.Enqueue("Expired");
        public void Revived() => Raised.Enqueue("Revived");
        public void RequestingReauthentication() => Raised.Enqueue("Reauthentication");
    }

    // The refreshing holder of 017 (bound; nothing in the first commit initializes it, the web
    // sign-in keeps its token in AuthenticatingTokenHolder): an expired token is reported, renewed
    // with its refresh token and reported revived.
    [Fact]
    public async Task Reading_an_expired_token_reports_the_expiry_refreshes_it_and_reports_the_revival()
    {
        var refresher = new Refresher();
        var events = new Events();
        using var holder = new ModernTokenHolder(refresher, events);
        holder.Initialize("access-1", TimeSpan.Zero, "refresh-1");

        Assert.False(holder.HasValidToken);
        _ = holder.AccessToken;

        for (var i = 0; i < 100 && !(holder.HasValidToken && events.Raised.Count == 2); i++)
            await Task.Delay(50);

        Assert.Equal(new[] { "refresh-1" }, refresher.Requests);
        Assert.Equal("access-2", holder.AccessToken);
        // Each event runs on its own pool task, so their order is not fixed.
        Assert.Equal(new[] { "Expired", "Revived" }, events.Raised.OrderBy(e => e));
    }
}
