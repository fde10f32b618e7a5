namespace Desktop.Common.Filter
{
    /// <summary>
    /// Makes searches. The IFC import configuration editor (003) only hands it on to its rows;
    /// nothing calls a member of it.
    /// </summary>
    public interface ISearchFactory
    {
    }
}
