using System;
using System.Collections.Generic;
using System.Linq;

namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// Runs requests in order: the validator for each request's type turns it into a command,
    /// checked against what the run has done so far, and the executor for the command's type runs
    /// it. The events of successful commands are recorded for the requests that follow.
    /// </summary>
    public class CommandPipeline
    {
        private readonly IReadOnlyList<ICommandValidator> validators;
        private readonly IReadOnlyList<ICommandExecutor> executors;

        public CommandPipeline(IEnumerable<ICommandValidator> validators, IEnumerable<ICommandExecutor> executors)
        {
            this.validators = validators.ToList();
            this.executors = executors.ToList();
        }

        public IReadOnlyList<ICommandResult> Run(IEnumerable<ICommandRequest> requests)
        {
            return Run(requests, new CommandExecutionContext());
        }

        /// <summary>
        /// A request with no validator, or a command with no executor, is a setup fault and throws;
        /// so does an executor that cannot run its command at all.
        /// </summary>
        public IReadOnlyList<ICommandResult> Run(IEnumerable<ICommandRequest> requests, CommandExecutionContext context)
        {
            var results = new List<ICommandResult>();
            foreach (var request in requests.SelectMany(r => r.BasicRequests))
            {
                var validator = validators.FirstOrDefault(v => v.AppliesTo(request))
                                ?? throw new CommandPipelineException($"No validator for {request.GetType().Name}.");
                var validation = validator.Validate(request, context);
                if (!validation.IsStillValid)
                {
                    results.Add(new CommandResult(request, validation, null));
                    continue;
                }

                var executor = executors.FirstOrDefault(e => e.AppliesTo(validation.Command))
                               ?? throw new CommandPipelineException($"No executor for {validation.Command?.GetType().Name}.");
                var execution = executor.Execute(validation.Command);

                if (execution.IsSuccessful)
                {
                    context.Record(request, execution.Events);
                }

                results.Add(new CommandResult(request, validation, execution));
            }

            return results;
        }
    }
}
