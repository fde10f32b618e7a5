/*
 * A contract for returning a sequence of TOut items from GetSelectedSystemLink.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Components.Matching
{
    public interface ISystemModelledVsPlannedProvider<out TOut>
    {
        IEnumerable<TOut> GetSelectedSystemLink();
    }
}
