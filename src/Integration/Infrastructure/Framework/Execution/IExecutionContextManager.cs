/*
 * Exposes the current execution context through a read-only property.
 */
namespace Infrastructure.Framework.Execution
{
    public interface IExecutionContextManager
    {
        IExecutionContext Current { get; }
    }
}
