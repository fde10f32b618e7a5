/*
 * Holds a login result built from an ID token, an access token and its lifetime in seconds. The
 * username comes from the token subject, and the database and project ID come from the "db" and
 * "pr" claims.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;

namespace Desktop.Common.Login
{
    internal class ProjectUserResult : IProjectUserResult
    {
        public string Username { get; private set; } = string.Empty;

        public string Database { get; private set; } = string.Empty;

        public string ProjectId { get; private set; } = string.Empty;

        public ProjectUserResult(JwtSecurityToken idToken, string accessToken, int expiresInSeconds)
        {
            AccessToken = accessToken;
            ExpiresInSeconds = expiresInSeconds;
            ParseIdToken(idToken);
        }

        public string AccessToken { get; }

        public int ExpiresInSeconds { get; }

        private static string GetClaimValue(JwtSecurityToken idToken, string claimType)
        {
            // SingleOrDefault throws if the claim appears more than once. A missing claim yields
            // null, which replaces the empty-string initial value.
            var claim = idToken.Claims.SingleOrDefault(c => c.Type == claimType);
            return claim?.Value;
        }

        private void ParseIdToken(JwtSecurityToken idToken)
        {
            Username = idToken.Subject;
            Database = GetClaimValue(idToken, "db");
            ProjectId = GetClaimValue(idToken, "pr");
        }
    }
}
