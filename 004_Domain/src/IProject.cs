namespace Domain
{
    /// <summary>The open project; its Id is the project number.</summary>
    public interface IProject
    {
        string Id { get; }
    }
}
