using System;

namespace Infrastructure.Data
{
    /// <summary>
    /// What the client knows of the database server.
    /// </summary>
    public interface ISqlServerInfo
    {
        Version ServerVersion { get; }
    }
}
