namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// Runs one kind of command.
    /// </summary>
    public abstract class CommandExecutor<TCommand> : ICommandExecutor
        where TCommand : class, ICommand
    {
        public bool AppliesTo(ICommand command)
        {
            return command is TCommand;
        }

        public ICommandExecutionResult Execute(ICommand command)
        {
            return ExecuteConcrete((TCommand)command);
        }

        public abstract ICommandExecutionResult ExecuteConcrete(TCommand cmd);
    }

    /// <summary>
    /// An executor of any command type, as the pipeline holds them.
    /// </summary>
    public interface ICommandExecutor
    {
        bool AppliesTo(ICommand command);

        ICommandExecutionResult Execute(ICommand command);
    }
}
