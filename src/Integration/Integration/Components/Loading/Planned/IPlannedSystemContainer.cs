/*
 * Planned system wrapper whose key is computed from a Discipline argument and whose system
 * component occurrence is optional.
 */
using Domain;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Syntax;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedSystemContainer
    {
        PlannedSystemExtId ExtID { get; }

        Maybe<PlannedOccurrenceExtId> SystemComponent { get; }

        PlannedSystemKey GetKey(Discipline discipline);

        string Description { get; } 
       
    }
}
