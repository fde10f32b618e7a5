/*
 * Command naming a planned occurrence and the external instance ids that SyncOccurrenceExecutor
 * links and syncs with it.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Commands;
using System.Collections.Generic;

namespace Integration.Concepts.Components.Chain.Commands
{
    public class SyncOccurrence : ICommand
    {
        public PlannedOccurrenceId OccurrenceId { get; set; }
        /// <summary>
        /// External ids; the executor maps them to stored instances and drops any it cannot
        /// resolve.
        /// </summary>
        public IEnumerable<string> InstanceIds { get; set; }
    }
}
