/*
 * Modelled article wrapper that exposes a label, an external id, a key and a description.
 */
using Integration.Concepts.Components.Concepts;
using Integration.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IModelledArticleContainer : IObjectContainer
    {
        string Label { get; }

        /// <summary>
        /// Hides the UniqueId inherited from IObjectContainer; a single public property on an
        /// implementation satisfies both.
        /// </summary>
        string UniqueId { get; }

        ModelledArticleExtId ExtID { get; }

        ModelledArticleKey Key { get; }

        string Description { get; }

    }
}
