/*
 * A modelled article that also exposes the planned article it is linked to.
 */
using Integration.Concepts.Components.DataModel;

namespace Integration.Concepts.Components.Matching
{
    public interface ILinkedModelledArticle : IModelledArticle, IIdentifiable
    {
        IPlannedArticle LinkedTo { get; }
    }
}
