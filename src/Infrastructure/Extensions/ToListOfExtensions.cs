using System.Collections;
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

        /// <summary>An untyped sequence (a list control's selected items) as a list of the given type.</summary>
        public static List<T> ToListOf<T>(this IEnumerable source)
        {
            return source.Cast<T>().ToList();
        }
    }
}
