namespace Frontend.Infrastructure.Storage;

/// <summary>
/// Secrets kept encrypted for the current Windows user, each under a key.
/// </summary>
public interface IEncryptedCredentialStore
{
	void Write(string key, byte[] secret);

	/// <summary>
	/// Null when nothing is stored under the key.
	/// </summary>
	byte[] Read(string key);

	void Delete(string key);
}
