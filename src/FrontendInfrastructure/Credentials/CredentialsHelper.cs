using System.Security;
using System.Text;
using Frontend.Infrastructure.Storage;
using Infrastructure.Helpers;

namespace Frontend.Infrastructure.Credentials;

/// <summary>
/// Keeps remembered passwords in the encrypted credential store, one entry per server and user
/// name.
/// </summary>
public sealed class CredentialsHelper : ICredentialsHelper
{
	private readonly IEncryptedCredentialStore store;

	public CredentialsHelper()
		: this(new EncryptedCredentialStore())
	{
	}

	public CredentialsHelper(IEncryptedCredentialStore store)
	{
		this.store = store;
	}

	public bool SaveCredentials(string username, SecureString password, string server)
	{
		if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(server) || password == null)
		{
			return false;
		}

		store.Write(Key(server, username), Encoding.UTF8.GetBytes(PasswordHelper.ConvertToUnsecureString(password)));
		return true;
	}

	/// <summary>
	/// Null when nothing is stored for the server and user name.
	/// </summary>
	public UserPass RetrieveCredentials(string server, string username)
	{
		if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(server))
		{
			return null;
		}

		var secret = store.Read(Key(server, username));
		return secret == null
			? null
			: new UserPass(username, PasswordHelper.ConvertToSecureString(Encoding.UTF8.GetString(secret)));
	}

	public void RemoveCredentials(string server, string username)
	{
		if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(server))
		{
			return;
		}

		store.Delete(Key(server, username));
	}

	private static string Key(string server, string username) => $"{server}|{username}";
}
