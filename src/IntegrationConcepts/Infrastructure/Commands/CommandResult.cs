namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// What became of one request: its validation and, when it was still valid, its execution.
    /// </summary>
    public class CommandResult : ICommandResult
    {
        public CommandResult(ICommandRequest request, ICommandValidationResult validationResult, ICommandExecutionResult executionResult)
        {
            Request = request;
            ValidationResult = validationResult;
            ExecutionResult = executionResult;
        }

        public bool IsSuccessful => ValidationResult != null && ValidationResult.IsStillValid && ExecutionResult != null && ExecutionResult.IsSuccessful;

        public string ErrorDescription => ValidationResult == null || !ValidationResult.IsStillValid
            ? ValidationResult?.ErrorDescription
            : ExecutionResult?.ErrorDescription;

        public ICommandRequest Request { get; }

        public ICommandValidationResult ValidationResult { get; }

        public ICommandExecutionResult ExecutionResult { get; }
    }
}
