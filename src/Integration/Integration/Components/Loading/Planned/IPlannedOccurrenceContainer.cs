/*
 * Planned occurrence wrapper that holds the domain Occurrence in Native, its own external id and
 * key, a quantity, and the external ids of its article, room and system.
 */
using System;
using System.Collections.Generic;
using Domain;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedOccurrenceContainer : IObjectContainer
    {
        Occurrence Native { get; }

        PlannedOccurrenceExtId ExtID { get; }

        PlannedOccurrenceKey Key { get; }

        string Description { get; }

        PlannedArticleExtId ArticleExtId { get; }

        PlannedRoomExtId RoomExtId { get; }

        int Quantity { get; }

        PlannedSystemExtId SystemExtId { get; }

        /// <summary>
        /// The only settable member here; it pairs each system external id with a boolean flag.
        /// </summary>
        IEnumerable<Tuple<PlannedSystemExtId, bool>> NullOrMemberOfSystemExtIds { get; set; }
    }
}
