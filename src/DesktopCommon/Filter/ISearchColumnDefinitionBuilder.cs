namespace Desktop.Common.Filter
{
    /// <summary>
    /// Builds the column definitions of searches. The IFC import configuration editor (003) only
    /// hands it on to its rows; nothing calls a member of it.
    /// </summary>
    public interface ISearchColumnDefinitionBuilder
    {
    }
}
