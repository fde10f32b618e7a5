using System;
using System.Collections.Generic;
using System.Linq;
using Integration.Concepts.Infrastructure.Events;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// What an executor did: success with the events it raised, or the error and the instances it
    /// concerns.
    /// </summary>
    public class CommandExecutorResult : ICommandExecutionResult
    {
        public bool IsSuccessful { get; set; }

        public IEnumerable<IEvent> Events { get; set; } = Enumerable.Empty<IEvent>();

        public Exception Exception { get; set; }

        public string ErrorDescription { get; set; }

        public IEnumerable<string> InstanceIds { get; set; } = Enumerable.Empty<string>();
    }
}
