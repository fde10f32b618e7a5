/*
 * Holds one login's OIDC result: the constructor copies the two endpoints, three tokens and
 * lifetime from the token response, then parses the identity token as a JWT to set the username,
 * database and project id from its claims.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using IdentityModel.Client;

namespace Desktop.Common.Login;

internal sealed class LoginData : ILoginData
{
    public string Username { get; private set; } = string.Empty;

    public string Database { get; private set; } = string.Empty;

    public string ProjectId { get; private set; } = string.Empty;

    public LoginData(string tokenEndpoint, string endSessionEndpoint, TokenResponse response)
    {
        TokenEndpoint = tokenEndpoint;
        EndSessionEndpoint = endSessionEndpoint;

        IdentityToken = response.IdentityToken!;
        AccessToken = response.AccessToken!;
        RefreshToken = response.RefreshToken!;
        // The response gives whole seconds, so 3600 becomes a one-hour span.
        ExpiresIn = TimeSpan.FromSeconds(response.ExpiresIn);

        ExtractFrom(response.IdentityToken!);
    }

    public string TokenEndpoint { get; }

    public string EndSessionEndpoint { get; }

    public string IdentityToken { get; }

    public string AccessToken { get; }

    public string RefreshToken { get; }

    public TimeSpan ExpiresIn { get; }

    private static string? GetClaimValue(JwtSecurityToken idToken, string claimType)
    {
        // Yields null when no claim has this type; SingleOrDefault throws when the type occurs
        // twice or more.
        return idToken.Claims.SingleOrDefault(c => c.Type == claimType)?.Value;
    }

    private void ExtractFrom(string idTokenStr)
    {
        var idToken = new JwtSecurityToken(idTokenStr);

        Username = idToken.Subject;
        Database = GetClaimValue(idToken, "db")!;
        ProjectId = GetClaimValue(idToken, "pr")!;
    }
}
