/*
 * Yields the links for the selected system; TOut is covariant.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Components.Matching
{
    public interface ISystemModelledVsPlannedProvider<out TOut>
    {
        IEnumerable<TOut> GetSelectedSystemLink();
    }
}
