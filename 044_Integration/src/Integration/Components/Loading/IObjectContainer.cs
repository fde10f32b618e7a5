namespace Integration.Components.Loading
{
    /// <summary>
    /// Object that has a string unique id.
    /// </summary>
    public interface IObjectContainer
    {
        string UniqueId { get; }
    }
}
