/*
 * Modelled instance wrapper that, besides its own external id and key, refers to its article and
 * its system by their external ids.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledInstanceContainer : IObjectContainer
    {
        string Label { get; }

        ModelledInstanceExtId ExtId { get; }

        ModelledInstanceKey Key { get; }

        string Description { get; }

        ModelledArticleExtId ArticleExtId { get; }

        ModelledSystemExtId SystemExtId { get; }

    }
}
