/*
 * Command result that carries nothing and is marked successful when constructed.
 */
namespace Integration.Concepts.Infrastructure.Commands
{
    public class CommandExecutorEmptyResult : CommandExecutorResult
    {
        public CommandExecutorEmptyResult()
        {
            IsSuccessful = true;
        }
    }
}
