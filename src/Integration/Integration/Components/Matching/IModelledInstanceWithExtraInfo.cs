/*
 * Modelled instance extended with its article, which itself carries a planned link.
 */
namespace Integration.Concepts.Components.Matching
{
    public interface IModelledInstanceWithExtraInfo : IModelledInstance,  IIdentifiable
    {
        ILinkedModelledArticle Article { get; }
    }
}
