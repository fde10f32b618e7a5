namespace Integration.Concepts.Infrastructure.Commands
{
    /// <summary>
    /// The kind of change a request asks for.
    /// </summary>
    public enum CommandRequestType
    {
        Update
    }
}
