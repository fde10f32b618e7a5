using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Extensions
{
    public static class NullEnumerableExtensions
    {
        /// <summary>
        /// The sequence itself, or an empty one for null.
        /// </summary>
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }
    }
}
