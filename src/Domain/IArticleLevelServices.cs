/*
 * Contract for checking whether articles may move into an article level.
 */
namespace Domain
{
    using global::System.Collections.Generic;

    public interface IArticleLevelServices
    {
        bool CanMoveItems(IEnumerable<Article> items, ArticleLevel itemGroup);
    }
}
