using Domain.DynGui;

namespace Desktop.Common.Logs.LogEntryList
{
    /// <summary>
    /// The DynGui form definitions of systems, articles, occurrences and the room data sheet, each
    /// null for a user who may not read it.
    /// </summary>
    public interface IDynWindowCacheProvider
    {
        WindowCache SystemDynGuiCache { get; }

        WindowCache ArticleDynGuiCache { get; }

        WindowCache OccurrenceDynGuiCache { get; }

        WindowCache RdsDynGuiCache { get; }
    }
}
