/*
 * Contract for building one ArticleGroup from a set of linked instance occurrences.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Components.Grouping
{
    public interface IArticleGroupFactory
    {
        ArticleGroup BuildFrom(IEnumerable<LinkedInstanceOccurrence> instances);
    }
}
