/*
 * Signs a user in with the OpenID Connect authorization code flow through the system browser.
 * LoginAsync picks a free loopback port for the redirect URI and prepares the authorize request
 * with language and version parameters. It then opens the start URL in the default browser and
 * waits on a local HTTP listener for the code posted back. GetTokensAsync exchanges that code,
 * together with the PKCE code verifier from the prepared state, for tokens at the provider's token
 * endpoint and wraps the outcome in a LoginResult.
 */
using IdentityModel.Client;
using IdentityModel.OidcClient;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Login
{
	public class LoginService
	{		
		public LoginService(HttpClient httpClient)
		{
			this.httpClient = httpClient;
		}

		public async Task<LoginResult> LoginAsync(string oidcServerUrl, string language, string applicationVersion, CancellationToken cancellationToken)
		{
			var options = GetOptions(oidcServerUrl);
			var oidcClient = new OidcClient(options);

			var state = await oidcClient.PrepareLoginAsync(new Dictionary<string, string>
			{
				{ "ln", language },
				{ "cv", applicationVersion },
			}, cancellationToken);

			using var proc = new Process();
			// Shell execution opens the URL in the default browser instead of starting it as a
			// program.
			proc.StartInfo.UseShellExecute = true;
			proc.StartInfo.FileName = state.StartUrl;
			proc.Start();

			var code = await HttpListenerUtil.ListenForCodeInRedirectAsync(oidcClient.Options.RedirectUri, ResponseBuffer, cancellationToken);
			return await GetTokensAsync(code, oidcClient.Options, state);
		}

		private static OidcClientOptions GetOptions(string oidcServerUrl)
		{
			var port = GetRandomUnusedPort();
			return new OidcClientOptions
			{
				Authority = oidcServerUrl,
				ClientId = "YOUR_CLIENT_ID"
				, Scope = "dr-std dr-id openid offline_access"
				, RedirectUri = $"http://127.0.0.1:{port}/"
				, ClientSecret = "YOUR_CLIENT_SECRET"
				, ResponseMode = OidcClientOptions.AuthorizeResponseMode.FormPost
				, Flow = OidcClientOptions.AuthenticationFlow.AuthorizationCode
			};
		}

		/// <summary>
		/// Binding to port 0 makes the OS assign a free loopback port, which is read and then
		/// released by stopping the listener, so the redirect listener can take it afterwards.
		/// </summary>
		private static int GetRandomUnusedPort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			try
			{
				listener.Start();
				return ((IPEndPoint)listener.LocalEndpoint).Port;
			}
			finally
			{
				listener?.Stop();
			}
		}

		private async Task<LoginResult> GetTokensAsync(string? code, OidcClientOptions options, AuthorizeState state)
		{
			// A null or empty code from the redirect ends in an error result without calling the
			// token endpoint.
			if (string.IsNullOrEmpty(code))
			{
				return LoginResult.Error("Getting Code from redirect query");
			}

			var endpoint = options.ProviderInformation.TokenEndpoint;
			var result = await httpClient.RequestAuthorizationCodeTokenAsync(new AuthorizationCodeTokenRequest
			{
				Address = endpoint
				, ClientId = options.ClientId
				, ClientSecret = options.ClientSecret
				, Code = code
				, RedirectUri = options.RedirectUri
				, CodeVerifier = state.CodeVerifier
			});

			if (result.IsError)
			{
				return LoginResult.Error(result.Error);
			}

			return LoginResult.Success(new LoginData(endpoint, options.ProviderInformation.EndSessionEndpoint, result));
		}
		
		private const string ResponseString = @"<html><body>
You are now signed in. Continue your work in the galteNix application. You can close this browser tab/window if it does not close automatically.
</body></html>";

		private static readonly byte[] ResponseBuffer = System.Text.Encoding.UTF8.GetBytes(ResponseString);

        private readonly HttpClient httpClient;
    }
}
