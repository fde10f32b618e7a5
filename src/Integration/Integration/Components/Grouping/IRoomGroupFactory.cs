/*
 * Contract for building one RoomGroup from a set of linked instance occurrences.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Components.Grouping
{
    public interface IRoomGroupFactory
    {
        RoomGroup BuildFrom(IEnumerable<LinkedInstanceOccurrence> instances);
    }
}
