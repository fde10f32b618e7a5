using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Extensions
{
    /// <summary>
    /// Copies a sequence into a new list of the element type, or of a base type the elements
    /// convert to (006 ListColumnViewModel, 033 OccurrenceMatchListPaneViewModelBase).
    /// </summary>
    public static class ToListOfExtensions
    {
        public static List<T> ToListOf<T>(this IEnumerable<T> source)
        {
            return source.ToList();
        }
    }
}
