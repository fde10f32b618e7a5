using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infrastructure
{
    /// <summary>
    /// A list that cannot be changed, taken once from a sequence (see
    /// <see cref="Extensions.EnumerableExtensions.AsReadOnly{T}"/>).
    /// </summary>
    public sealed class ReadOnlyList<T> : IReadOnlyList<T>
    {
        private readonly List<T> items;

        public ReadOnlyList(IEnumerable<T> items) => this.items = items.ToList();

        public T this[int index] => items[index];

        public int Count => items.Count;

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class ReadOnlyList
    {
        public static ReadOnlyList<T> AsReadOnly<T>(IEnumerable<T> items) => new ReadOnlyList<T>(items);
    }
}
