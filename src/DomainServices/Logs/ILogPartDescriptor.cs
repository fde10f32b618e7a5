using System.Collections.Generic;
using Infrastructure.Data;

namespace Domain.Services.Logs
{
    /// <summary>
    /// One part of an item's change history (e.g. its own fields, or its DynGui fields); the log
    /// managers merge the parts.
    /// </summary>
    public interface ILogPartDescriptor
    {
        IEnumerable<ILogEntry> GetById(int id, ISqlExecuter executer);
    }
}
