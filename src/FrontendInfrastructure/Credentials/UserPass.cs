using System.Security;
using Infrastructure.Helpers;

namespace Frontend.Infrastructure.Credentials;

/// <summary>
/// A user name with its password, as stored for one server.
/// </summary>
public sealed class UserPass
{
	public UserPass(string username, SecureString password)
	{
		Username = username;
		Password = password;
	}

	public string Username { get; }

	public SecureString Password { get; }

	public string GetUnprotectedPassword() => PasswordHelper.ConvertToUnsecureString(Password);
}

public static class UserPassExtensions
{
	/// <summary>
	/// True when there are credentials with both a user name and a password.
	/// </summary>
	public static bool CompleteCredentials(this UserPass credentials)
		=> credentials != null && !string.IsNullOrEmpty(credentials.Username) && credentials.Password != null && credentials.Password.Length > 0;
}
