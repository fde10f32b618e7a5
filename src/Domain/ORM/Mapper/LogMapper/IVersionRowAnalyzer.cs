using System.Collections.Generic;
using Domain.Services.Logs;

namespace Domain.ORM.Mapper.LogMapper
{
    /// <summary>
    /// Turns the versions of rows into the log entries of what changed from one version to the
    /// next.
    /// </summary>
    public interface IVersionRowAnalyzer<in T>
    {
        IEnumerable<ILogEntry> Analyze(IEnumerable<IVersionRow<T>> rows);
    }
}
