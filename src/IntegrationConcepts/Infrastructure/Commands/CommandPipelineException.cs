using System;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// A command cannot run at all (e.g. its occurrence is gone); unlike a failed result it stops
    /// the command.
    /// </summary>
    public class CommandPipelineException : Exception
    {
        public CommandPipelineException(string message) : base(message)
        {
        }
    }
}
