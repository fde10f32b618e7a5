/*
 * Planned article wrapper with an external id, a key, a description and the underlying domain
 * Article in Native.
 */
using Domain;
using Integration.Concepts.Components.Concepts;
using Integration.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedArticleContainer
    {
        PlannedArticleExtId ExtID { get; }

        PlannedArticleKey Key { get; }

        string Description { get; }

        Article Native { get; }
    }
}
