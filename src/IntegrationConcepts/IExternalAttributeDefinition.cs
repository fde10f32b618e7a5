namespace Integration.Concepts
{
    /// <summary>
    /// An attribute (parameter, property) of an external application's items.
    /// </summary>
    public interface IExternalAttributeDefinition
    {
        string StringId { get; }

        string Label { get; }

        string GroupLabel { get; }

        string Description { get; }

        bool IsReadOnly { get; }
    }
}
