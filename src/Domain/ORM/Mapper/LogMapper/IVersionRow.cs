using System;

namespace Domain.ORM.Mapper.LogMapper
{
    /// <summary>
    /// One version of a row, read from the row's *_version table: the row as it was from
    /// <see cref="VersionStart"/> until <see cref="VersionEnd"/> ('infinity' while it is the
    /// current one), saved by <see cref="UserName"/>.
    /// </summary>
    public interface IVersionRow<out T>
    {
        T Item { get; }

        DateTime VersionStart { get; }

        DateTime VersionEnd { get; }

        string UserName { get; }

        /// <summary>The version was ended without a newer one: the row was deleted then.</summary>
        bool IsDeleted { get; }
    }
}
