using System.Threading;
using System.Threading.Tasks;

namespace Frontend.Infrastructure.Oidc;

public interface IOidcServerValidator
{
	/// <summary>
	/// Throws when the address is null or empty; otherwise reports whether discovery succeeds.
	/// </summary>
	Task<bool> IsOidcServerAsync(string serverAddress, CancellationToken cancellationToken = default(CancellationToken));
}
