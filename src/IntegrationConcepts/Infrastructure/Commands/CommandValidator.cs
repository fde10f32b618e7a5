namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// Turns one kind of request into a command, checked against what the run has done so far.
    /// </summary>
    public abstract class CommandValidator<TRequest> : ICommandValidator
        where TRequest : class, ICommandRequest
    {
        public bool AppliesTo(ICommandRequest request)
        {
            return request is TRequest;
        }

        public ICommandValidationResult Validate(ICommandRequest request, ICommandExecutionContext context)
        {
            return Validate((TRequest)request, context);
        }

        protected abstract ICommandValidationResult Validate(TRequest request, ICommandExecutionContext context);
    }

    /// <summary>
    /// A validator of any request type, as the pipeline holds them.
    /// </summary>
    public interface ICommandValidator
    {
        bool AppliesTo(ICommandRequest request);

        ICommandValidationResult Validate(ICommandRequest request, ICommandExecutionContext context);
    }
}
