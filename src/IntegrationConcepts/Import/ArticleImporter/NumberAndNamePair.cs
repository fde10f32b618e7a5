/*
 * Holds the number and name read for one article level position in the current import row.
 * Position and group name come from the wrapped ArticleGroupName.
 */
using Domain;

namespace Integration.Concepts.Import.ArticleImporter
{
    public class NumberAndNamePair
    {
        private readonly ArticleGroupName articleGroupName;

        public NumberAndNamePair(ArticleGroupName articleGroupName)
        {
            this.articleGroupName = articleGroupName;
        }

        public int Position => articleGroupName.Position;

        public string GroupName => articleGroupName.Name;

        public string Number { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Null counts as blank for the IsNullOrEmpty checks that decide which positions a row
        /// fills.
        /// </summary>
        public void Clear()
        {
            Number = null;
            Name = null;
        }
    }
}
