/*
 * Immutable holder pairing a domain Article with its planned external id, key and description, all
 * set once through the constructor.
 */
using Domain;
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Planned
{
    public class PlannedArticleContainer : IPlannedArticleContainer
    {
        /// <summary>
        /// No argument is checked here; the cache rejects null containers and empty external ids
        /// when storing.
        /// </summary>
        public PlannedArticleContainer(Article article, PlannedArticleExtId extId, PlannedArticleKey key, string description)
        {
            Native = article;
            ExtID = extId;
            Key = key;
            Description = description;
        }

        public Article Native { get; }
        public PlannedArticleExtId ExtID { get; }
        public PlannedArticleKey Key { get; }
        public string Description { get; }
    }
}
