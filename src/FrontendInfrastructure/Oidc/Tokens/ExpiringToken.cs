using System;

namespace Frontend.Infrastructure.Oidc.Tokens;

/// <summary>
/// Holds an access token with an absolute expiry; it performs no expiry checks itself.
/// </summary>
internal class ExpiringToken
{
	public string AccessToken { get; }

	public DateTimeOffset ExpiresAt { get; }

	public ExpiringToken(string accessToken, DateTimeOffset expiresAt)
	{
		AccessToken = accessToken;
		ExpiresAt = expiresAt;
	}
}
