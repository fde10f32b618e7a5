using System;

namespace Frontend.Infrastructure.Oidc.Tokens;

internal sealed class SlidingToken
{
	public string AccessToken { get; }

	public DateTime ExpiresAt { get; }

	public string RefreshToken { get; }

	public bool Expired => ExpiresIn(TimeSpan.Zero);

	public SlidingToken(string accessToken, TimeSpan expiresIn, string refreshToken)
	{
		AccessToken = accessToken;
		// Uses local wall-clock time, so a clock change shifts the computed expiry.
		ExpiresAt = DateTime.Now + expiresIn;
		RefreshToken = refreshToken;
	}

	/// <summary>
	/// True when the token expires within the given span, for example expiring in 30s with within =
	/// 1 min gives true.
	/// </summary>
	public bool ExpiresIn(TimeSpan within)
	{
		return ExpiresAt - DateTime.Now <= within;
	}
}
