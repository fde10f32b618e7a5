/*
 * Groups import attribute rows for article levels, passing its name and rows unchanged to
 * ImportAttributesGroup.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Import.ArticleImporter
{
    public class ArticleLevelImportAttributesGroup : ImportAttributesGroup
    {
        public ArticleLevelImportAttributesGroup(string name, IEnumerable<ImportAttributesRow> rows)
            : base(name, rows)
        {
        }
    }
}
