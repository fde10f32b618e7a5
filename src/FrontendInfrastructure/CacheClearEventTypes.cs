using System;

namespace Frontend.Infrastructure;

/// <summary>
/// Which caches a <see cref="CacheClearEvent"/> clears; All combines every kind.
/// </summary>
[Flags]
public enum CacheClearEventTypes
{
    Database = 1,
    Project = 2,
    PropertyMapper = 4,
    All = Database | Project | PropertyMapper
}
