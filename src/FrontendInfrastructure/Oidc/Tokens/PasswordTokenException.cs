using System;

namespace Frontend.Infrastructure.Oidc.Tokens;

/// <summary>
/// Exception type for failures of password-based token retrieval.
/// </summary>
public sealed class PasswordTokenException : Exception
{
	public PasswordTokenException()
	{
	}

	public PasswordTokenException(string message)
		: base(message)
	{
	}

	public PasswordTokenException(string message, Exception innerException)
		: base(message, innerException)
	{
	}
}
