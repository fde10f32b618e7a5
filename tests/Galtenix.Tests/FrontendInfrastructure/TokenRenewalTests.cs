using System.Collections.Concurrent;
using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Oidc.ModernLogin;
using Galtenix.Client.Configuration;
using Galtenix.Tests.GaltenixClient;
using Ninject;
using Ninject.Modules;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

[Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
public class TokenRenewalTests
{
    private sealed class Events : IModernTokenExpireEvents
    {
        public readonly ConcurrentQueue<string> Raised = new();
        public void Expired() => Raised.Enqueue("Expired");
        public void Revived() => Raised.Enqueue("Revived");
        public void RequestingReauthentication() => Raised.Enqueue("Reauthentication");
    }

    private static IKernel ClientContainer(Events events)
    {
        var kernel = new ContainerCreator().CreateContainer();
        foreach (var module in ClientContainerTests.LoadableTypes(typeof(IoCModule).Assembly)
                     .Where(t => typeof(IoCModule).IsAssignableFrom(t) && !t.IsAbstract)
                     .Select(t => (NinjectModule)Activator.CreateInstance(t)))
        {
            ClientContainerTests.TryLoad(kernel, module);
        }

        // The client's expiry events are 033's dialogs (TokenEvents, WPF): recorded here instead.
        kernel.Rebind<IModernTokenExpireEvents>().ToConstant(events);
        return kernel;
    }

    // The web sign-in (ProjectLoginWithOidcService) fills the container's login options and
    // starts its token holder; the token handler, which the SQL proxy client asks, hands out the
    // token, an expired one is reported, renewed at the sign-in's token endpoint and reported
    // revived, and the logout ends it.
    [Fact]
    public async Task The_web_sign_ins_token_is_renewed_when_it_expires_and_the_new_one_is_handed_out()
    {
        using var server = new OidcServer.OidcServer(TimeSpan.FromHours(1));
        server.Start();
        server.AddRefreshToken("refresh-1");
        var events = new Events();
        using var kernel = ClientContainer(events);
        var tokens = kernel.Get<ITokenHandler>();
        var holder = kernel.Get<IModernTokenHolder>();

        kernel.Get<ModernLoginOptions>().TokenEndpoint = server.TokenEndpoint;
        holder.Initialize("access-1", TimeSpan.Zero, "refresh-1");
        try
        {
            Assert.False(holder.HasValidToken);
            await tokens.GetAsync();
            for (var i = 0; i < 100 && !(holder.HasValidToken && events.Raised.Count == 2); i++)
                await Task.Delay(50);

            Assert.Equal(Assert.Single(server.IssuedAccessTokens), await tokens.GetAsync());
            // Each event runs on its own pool task, so their order is not fixed.
            Assert.Equal(new[] { "Expired", "Revived" }, events.Raised.OrderBy(e => e));
        }
        finally
        {
            holder.Deinitialize();
        }

        Assert.False(holder.InUse);
    }

    // A refresh token the server refuses ends the session: the holder asks for a new login.
    [Fact]
    public async Task A_refused_refresh_asks_for_a_new_login_and_drops_the_token()
    {
        using var server = new OidcServer.OidcServer(TimeSpan.FromHours(1));
        server.Start();
        var events = new Events();
        using var kernel = ClientContainer(events);
        var holder = kernel.Get<IModernTokenHolder>();

        kernel.Get<ModernLoginOptions>().TokenEndpoint = server.TokenEndpoint;
        holder.Initialize("access-1", TimeSpan.Zero, "unknown");
        await kernel.Get<ITokenHandler>().GetAsync();
        for (var i = 0; i < 100 && events.Raised.Count < 2; i++)
            await Task.Delay(50);

        Assert.Equal(new[] { "Expired", "Reauthentication" }, events.Raised.OrderBy(e => e));
        Assert.False(holder.InUse);
    }
}
