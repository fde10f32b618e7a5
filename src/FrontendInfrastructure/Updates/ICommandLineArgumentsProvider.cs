namespace Frontend.Infrastructure.Updates
{
    /// <summary>
    /// The arguments the process was started with, without the program's path.
    /// </summary>
    public interface ICommandLineArgumentsProvider
    {
        string[] Get();
    }
}
