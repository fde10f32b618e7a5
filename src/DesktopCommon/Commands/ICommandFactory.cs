namespace Desktop.Common.Commands
{
    /// <summary>Makes commands (with the services they ask for) where a view model needs one.</summary>
    public interface ICommandFactory
    {
        T Create<T>() where T : class;
    }
}
