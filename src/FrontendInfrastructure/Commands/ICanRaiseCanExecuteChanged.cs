/*
 * Lets callers make an object announce that its executability changed.
 */
namespace Frontend.Infrastructure.Commands
{
    public interface ICanRaiseCanExecuteChanged
    {
        void RaiseCanExecuteChanged();
    }
}
