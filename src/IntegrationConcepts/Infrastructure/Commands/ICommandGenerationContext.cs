using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// What the requests generated so far in this run will do, so that a provider can build on
    /// changes that are not made yet.
    /// </summary>
    public interface ICommandGenerationContext
    {
        bool OccurrenceWillSwapArticle(PlannedOccurrenceId occurrenceId);

        bool OccurrenceWillBeCreatedInDb(IEnumerable<string> instanceInModelIds);

        bool OccurrenceRoomMembershipWillBeSet(IEnumerable<string> instanceInModelIds);

        bool OccurrenceSystemMembershipWillBeSet(IEnumerable<string> instanceInModelIds);
    }
}
