using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.InitialState
{
    /// <summary>
    /// An item to import that stands for a planned occurrence: the model instances it comes from
    /// and the occurrence in the database, if there is one.
    /// </summary>
    public interface IAmCreateOccurrenceTarget
    {
        IEnumerable<string> InstanceInModelIds { get; }

        Maybe<PlannedOccurrenceId> OccurrenceInDbId { get; }

        bool OccurrenceInDbExists { get; }
    }
}
