using System.Security;

namespace Frontend.Infrastructure.Credentials;

/// <summary>
/// Stores credentials keyed by server and username; SaveCredentials reports success.
/// </summary>
public interface ICredentialsHelper
{
	bool SaveCredentials(string username, SecureString password, string server);

	UserPass RetrieveCredentials(string server, string username);

	void RemoveCredentials(string server, string username);
}
