using System;
using System.Collections.Generic;
using System.Linq;

namespace Torvoza.Galtenix.AddOns.ArchiCAD
{
    /// <summary>
    /// Holds disposable items (processes, registry keys) for a using block and disposes them all
    /// at its end.
    /// </summary>
    public static class EnumerableDisposer
    {
        public static EnumerableDisposer<T> Create<T>(IEnumerable<T> items) where T : IDisposable
            => new EnumerableDisposer<T>(items);

        /// <summary>
        /// Disposes every item; null items are skipped.
        /// </summary>
        public static void DisposeAll<T>(this IEnumerable<T> items) where T : IDisposable
        {
            foreach (var item in items)
            {
                item?.Dispose();
            }
        }
    }

    public sealed class EnumerableDisposer<T> : IDisposable where T : IDisposable
    {
        public EnumerableDisposer(IEnumerable<T> items) => Items = items.ToList();

        public IReadOnlyList<T> Items { get; }

        public void Dispose() => Items.DisposeAll();
    }
}
