/*
 * A modelled instance that exposes its article together with that article's planned link.
 */
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Matching
{
    public interface IModelledInstanceWithExtraInfo : IModelledInstance, IIdentifiable
    {
        ILinkedModelledArticle Article { get; }
    }
}
