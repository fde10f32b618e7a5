/*
 * Modelled article that also exposes the planned article it is linked to.
 */
namespace Integration.Concepts.Components.Matching
{
    public interface ILinkedModelledArticle : IModelledArticle, IIdentifiable
    {
        IPlannedArticle LinkedTo { get; }
    }
}
