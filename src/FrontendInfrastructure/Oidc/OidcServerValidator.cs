using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.Client;
using Infrastructure.Extensions;

namespace Frontend.Infrastructure.Oidc;

public class OidcServerValidator : IOidcServerValidator
{
	private readonly IHttpClientFactory httpClientFactory;

	public OidcServerValidator(IHttpClientFactory httpClientFactory)
	{
		this.httpClientFactory = httpClientFactory;
	}

	public async Task<bool> IsOidcServerAsync(string serverAddress, CancellationToken cancellationToken = default)
	{
		serverAddress.ThrowIfNullOrEmpty("serverAddress");
		using HttpClient httpClient = httpClientFactory.CreateClient();
		// Any discovery failure, including network and parse errors, yields false rather than an
		// exception; cancellation can still throw.
		return !(await httpClient.GetDiscoveryDocumentAsync(serverAddress, cancellationToken)).IsError;
	}
}
