using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// What a validator decided: the command to run, or why the request no longer applies and
    /// which instances it concerns.
    /// </summary>
    public class CommandValidatorResult : ICommandValidationResult
    {
        public CommandValidatorResult() : this(Enumerable.Empty<string>())
        {
        }

        public CommandValidatorResult(IEnumerable<string> instanceIds)
        {
            InstanceIds = instanceIds ?? Enumerable.Empty<string>();
        }

        public bool IsStillValid { get; set; }

        public ICommand Command { get; set; }

        public string ErrorDescription { get; set; }

        public IEnumerable<string> InstanceIds { get; }
    }
}
