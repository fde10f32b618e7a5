using Frontend.Infrastructure.DI;
using Frontend.Infrastructure.Identity;
using Frontend.Infrastructure.Oidc;
using Frontend.Infrastructure.Oidc.ModernLogin;
using Ninject;
using Xunit;

namespace Galtenix.Tests.FrontendInfrastructure;

[Collection(nameof(Galtenix.Tests.TorvozaGaltenix.ProjectBaseTests))]
public class TokenRenewalTests
{
    private sealed class NoDialogs : IModernTokenExpireEvents
    {
        public void Expired() { }
        public void Revived() { }
        public void RequestingReauthentication() { }
    }

    // J010: the web sign-in's token (ProjectLoginWithOidcService puts it in AuthenticatingTokenHolder)
    // is renewed with its refresh token a minute before it expires, and the container's token
    // handler, which the SQL proxy client asks, hands out the new one.
    [Fact]
    public async Task The_web_sign_ins_token_is_renewed_before_it_expires_and_the_new_one_is_handed_out()
    {
        using var server = new OidcServer.OidcServer(TimeSpan.FromHours(1));
        server.Start();
        server.AddRefreshToken("refresh-1");
        using var kernel = new StandardKernel(new FrontendInfrastructureModule());
        kernel.Bind<IModernTokenExpireEvents>().ToConstant(new NoDialogs());
        var tokens = kernel.Get<ITokenHandler>();

        AuthenticatingTokenHolder.Initialize(server.TokenEndpoint, "access-1", TimeSpan.FromMinutes(1) + TimeSpan.FromMilliseconds(300), "refresh-1");
        try
        {
            Assert.Equal("access-1", await tokens.GetAsync());
            for (var i = 0; i < 100 && await tokens.GetAsync() == "access-1"; i++)
                await Task.Delay(50);

            Assert.Equal(Assert.Single(server.IssuedAccessTokens), await tokens.GetAsync());
        }
        finally
        {
            AuthenticatingTokenHolder.ClearToken();
        }
    }
}
