namespace Infrastructure.Data.Errors
{
    /// <summary>
    /// The texts of a database error: the server's message without context, the whole message,
    /// and the detail line.
    /// </summary>
    public interface IErrorDescription
    {
        string BaseMessage { get; }

        string Message { get; }

        string Detail { get; }
    }
}
