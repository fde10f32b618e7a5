using Infrastructure.ORM;

namespace Integration.Concepts.Import.OccurrenceImporter
{
    /// <summary>
    /// Handed to the occurrence import attributes with the readers of the items; nothing calls its
    /// members.
    /// </summary>
    public class ArticleSwapper
    {
        public ArticleSwapper(IDbItemBuilderFactory builderFactory)
        {
        }
    }
}
