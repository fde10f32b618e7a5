/*
 * A contract for yielding the TOut items that fall within the provider's scope.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Components.Matching
{
    public interface ILinkedInstanceOccurrenceProvider<out TOut>
    {
        IEnumerable<TOut> GetWithinScope();
    }
}
