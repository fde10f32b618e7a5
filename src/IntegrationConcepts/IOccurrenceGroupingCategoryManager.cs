/*
 * Declares one query that returns the category names used to group occurrences.
 */
namespace Integration.Concepts
{
    using System.Collections.Generic;

    public interface IOccurrenceGroupingCategoryManager
    {
        IEnumerable<string> GetCategoriesToGroupOccurrencesBy();
    }
}
