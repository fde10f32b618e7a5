using System;
using System.Collections.Generic;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// Contract for a single change or data request
    /// </summary>
    public interface ICommandRequest
    {
        /// <summary>
        /// Instance used for change tracking
        /// </summary>
        Guid GlobalId { get; }

        /// <summary>
        /// If this change can only happen for specific parent do not leave this null
        /// </summary>
        IEnumerable<string> ModelledParentIds { get; }

        /// <summary>
        /// Basic means simple change that does not contain other changes
        /// </summary>
        IEnumerable<ICommandRequest> BasicRequests { get; }

        /// <summary>
        /// Human friendly description for logging
        /// </summary>
        string Description { get; }

    }
}
