/*
 * Command data read by LinkOccurrenceExecutor to link one planned occurrence to external
 * instances.
 */
using System.Collections.Generic;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts.Infrastructure.Commands;

namespace Integration.Concepts.Components.Chain.Commands
{
    public class LinkOccurrence: ICommand
    {
        public PlannedOccurrenceId OccurrenceId { get; set; }

        /// <summary>
        /// External ids; the executor drops any that resolve to no instance.
        /// </summary>
        public IEnumerable<string> InstanceIds { get; set; }
        public bool IsNew { get; set; }
    }
}
