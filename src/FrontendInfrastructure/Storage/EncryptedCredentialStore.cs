using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Infrastructure;

namespace Frontend.Infrastructure.Storage;

/// <summary>
/// One file per key in the application's data folder, encrypted with the Windows data protection
/// API for the current user, so only that user on that machine can read it back.
/// </summary>
public sealed class EncryptedCredentialStore : IEncryptedCredentialStore
{
	private readonly string folder;

	public EncryptedCredentialStore()
		: this(Path.Combine(GaltenixInfo.GetAppDataPath(), "Credentials"))
	{
	}

	public EncryptedCredentialStore(string folder)
	{
		this.folder = folder;
	}

	public void Write(string key, byte[] secret)
	{
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(FileOf(key), ProtectedData.Protect(secret, Entropy(key), DataProtectionScope.CurrentUser));
	}

	public byte[] Read(string key)
	{
		var file = FileOf(key);
		if (!File.Exists(file))
		{
			return null;
		}

		try
		{
			return ProtectedData.Unprotect(File.ReadAllBytes(file), Entropy(key), DataProtectionScope.CurrentUser);
		}
		catch (CryptographicException)
		{
			// Written by another user or machine: as good as not stored.
			return null;
		}
	}

	public void Delete(string key)
	{
		var file = FileOf(key);
		if (File.Exists(file))
		{
			File.Delete(file);
		}
	}

	private string FileOf(string key)
		=> Path.Combine(folder, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))) + ".bin");

	private static byte[] Entropy(string key) => Encoding.UTF8.GetBytes(key);
}
