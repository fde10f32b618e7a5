namespace Domain
{
    /// <summary>The open project; its Id is the project number, on the database and server it was opened from.</summary>
    public interface IProject
    {
        string Id { get; }

        string DatabaseName { get; }

        string ServerName { get; }
    }
}
