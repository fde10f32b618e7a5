using System;

namespace Frontend.Infrastructure.Data.Exceptions;

/// <summary>
/// The connected database's schema is older than the client requires.
/// </summary>
public sealed class InvalidSqlSchemaVersionException : Exception
{
    public InvalidSqlSchemaVersionException(int connectedVersion, int requiredVersion)
        : base($"The database schema version {connectedVersion} is older than the required version {requiredVersion}.")
    {
        ConnectedVersion = connectedVersion;
        RequiredVersion = requiredVersion;
    }

    public int ConnectedVersion { get; }

    public int RequiredVersion { get; }

    /// <summary>
    /// The message shown to the user at login.
    /// </summary>
    public string UserMessage => Message;
}
