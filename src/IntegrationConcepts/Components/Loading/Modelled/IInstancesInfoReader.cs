/*
 * A contract for reading TRead items for a batch of external ids.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public interface IInstancesInfoReader<out TRead>
    {
        IEnumerable<TRead> GetByExtId(IEnumerable<string> extIds);
    }
}
