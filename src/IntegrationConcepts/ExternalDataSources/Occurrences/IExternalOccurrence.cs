using Integration.Concepts.Model;

namespace Integration.Concepts.ExternalDataSources.Occurrences
{
    /// <summary>
    /// An occurrence (placed instance of an article) in an external application.
    /// </summary>
    public interface IExternalOccurrence : IExternalItem
    {
    }

    /// <summary>
    /// A modelled instance in an external application that can be linked to a planned
    /// occurrence.
    /// </summary>
    public interface IExternalInstance : IExternalItem
    {
    }
}
