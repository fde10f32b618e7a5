namespace Infrastructure.Property.Model
{
    /// <summary>
    /// One row a property pane or dialog shows: its id, label, the group (category) it sits in and
    /// whether it may be edited.
    /// </summary>
    public interface IDisplayablePropertyDefinition
    {
        string Id { get; }

        string Label { get; }

        string Category { get; }

        bool IsReadOnly { get; }
    }
}
