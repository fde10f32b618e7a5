/*
 * Result contracts for commands. A single result carries success, error text, the request, and
 * separate validation and execution results; a composite result carries the request and its part
 * results.
 */
using System.Collections;
using System.Collections.Generic;

namespace Integration.Concepts.Infrastructure.Commands
{
    public interface ICommandResult
    {
        bool IsSuccessful { get; }

        string ErrorDescription { get; }

        ICommandRequest Request { get; }

        ICommandValidationResult ValidationResult { get; }

        ICommandExecutionResult ExecutionResult { get; }
    }

    public interface ICompositeCommandResult
    {
        bool IsSuccessful { get; }

        ICommandRequest Request { get; }


        IEnumerable<ICommandResult> PartResults { get; }

    }

    /// <summary>
    /// Validation outcome: whether the command is still valid, the command itself, error text and
    /// the related instance ids.
    /// </summary>
    public interface ICommandValidationResult
    {
        bool IsStillValid { get; }

        ICommand Command { get; }

        string ErrorDescription { get; }

        IEnumerable<string> InstanceIds { get; }
    }
}
