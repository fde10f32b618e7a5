/*
 * Data kept from a successful sign-in: provider endpoints, issued tokens with their lifetime, and
 * session details.
 */
using System;

namespace Desktop.Common.Login
{
	public interface ILoginData
	{
		string TokenEndpoint { get; }

		string EndSessionEndpoint { get; }

		string IdentityToken { get; }

		string AccessToken { get; }

		string RefreshToken { get; }

		TimeSpan ExpiresIn { get; }

		string Database { get; }

		string ProjectId { get; }

		string Username { get; }
	}
}
