/*
 * Yields the linked items within its scope; TOut is covariant.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Components.Matching
{
    public interface ILinkedInstanceOccurrenceProvider<out TOut>
    {
        IEnumerable<TOut> GetWithinScope();
    }
}
