namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// A validated change, ready for its executor.
    /// </summary>
    public interface ICommand
    {
    }
}
