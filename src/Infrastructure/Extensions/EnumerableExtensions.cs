using System;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure.Extensions
{
    /// <summary>
    /// Small helpers over sequences and lists used throughout the program.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The one element of the sequence; the default when it holds none or more than one.
        /// </summary>
        public static T OnlyOrDefault<T>(this IEnumerable<T> source)
        {
            var firstTwo = source.Take(2).ToList();
            return firstTwo.Count == 1 ? firstTwo[0] : default;
        }

        /// <summary>
        /// The one element that matches; the default when none or more than one does.
        /// </summary>
        public static T OnlyOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source.Where(predicate).OnlyOrDefault();
        }

        /// <summary>
        /// The sequence as a new list (an empty one for null), which the caller may change.
        /// </summary>
        public static List<T> AsList<T>(this IEnumerable<T> source)
        {
            return source == null ? new List<T>() : new List<T>(source);
        }

        /// <summary>
        /// Adds the item (null too) and returns the same list, for chaining.
        /// </summary>
        public static List<T> AddAndReturnList<T>(this List<T> list, T item)
        {
            list.Add(item);
            return list;
        }

        /// <summary>
        /// Always a new list, so the caller may change it without touching the source.
        /// </summary>
        public static List<T> CopyList<T>(this IEnumerable<T> source)
        {
            return source == null ? new List<T>() : new List<T>(source);
        }

        /// <summary>
        /// Whether the sequence holds an element; null holds none.
        /// </summary>
        public static bool HasAny<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>A read-only copy of the sequence.</summary>
        public static ReadOnlyList<T> AsReadOnly<T>(this IEnumerable<T> source)
        {
            return new ReadOnlyList<T>(source);
        }

        /// <summary>
        /// True when each number is one more than the one before (an empty or single sequence is).
        /// </summary>
        public static bool IsSequential(this IEnumerable<int> source)
        {
            int? previous = null;
            foreach (var current in source)
            {
                if (previous != null && current != previous + 1)
                    return false;

                previous = current;
            }

            return true;
        }

        /// <summary>True when the sequence has no element.</summary>
        public static bool Empty<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }

        public static bool HasSingle<T>(this IEnumerable<T> source)
        {
            if (source == null)
                return false;

            using var enumerator = source.GetEnumerator();
            return enumerator.MoveNext() && !enumerator.MoveNext();
        }

        public static bool HasMultiple<T>(this IEnumerable<T> source)
        {
            return source != null && source.Skip(1).Any();
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        public static IEnumerable<T> IgnoreNulls<T>(this IEnumerable<T> source)
        {
            return source.Where(item => item != null);
        }

        /// <summary>
        /// Distinct by a key; a null source gives an empty sequence.
        /// </summary>
        public static IEnumerable<T> DistinctByOrEmpty<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return source == null ? Enumerable.Empty<T>() : source.DistinctBy(keySelector);
        }

        /// <summary>
        /// Adds the item unless the collection already holds it. Returns whether it was added.
        /// </summary>
        public static bool AddUnique<T>(this ICollection<T> collection, T item)
        {
            if (collection.Contains(item))
                return false;

            collection.Add(item);
            return true;
        }

        /// <summary>
        /// Adds the items to the collection in their order (for the collections that have no
        /// AddRange of their own, e.g. an IList).
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                collection.Add(item);
            }
        }

        public static void AddRangeUnique<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.AddUnique(item);
        }

        /// <summary>
        /// Parts the sequence by the predicate: the elements it holds for, and the rest.
        /// </summary>
        public static void Split<T>(this IEnumerable<T> source, Func<T, bool> predicate, out List<T> matching, out List<T> notMatching)
        {
            matching = new List<T>();
            notMatching = new List<T>();
            foreach (var item in source)
            {
                (predicate(item) ? matching : notMatching).Add(item);
            }
        }

        /// <summary>
        /// Removes every item that matches, for collections without a RemoveAll of their own
        /// (e.g. an ObservableCollection, which raises a change for each removal).
        /// </summary>
        public static void RemoveAll<T>(this ICollection<T> collection, Func<T, bool> match)
        {
            foreach (var item in collection.Where(match).ToList())
            {
                collection.Remove(item);
            }
        }

        /// <summary>The elements of the array that are of type T, as a list (empty for null).</summary>
        public static List<T> ObjectArrayToList<T>(this object[] values)
        {
            return values == null ? new List<T>() : values.OfType<T>().ToList();
        }

        /// <summary>
        /// Empties the collection and adds the items, in their order.
        /// </summary>
        public static void ReplaceAll<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            var newItems = items.ToList();
            collection.Clear();
            foreach (var item in newItems)
            {
                collection.Add(item);
            }
        }
    }
}
