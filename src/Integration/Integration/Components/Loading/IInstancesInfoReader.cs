/*
 * Reads records of type TRead for a batch of external id strings; TRead is covariant.
 */
using System.Collections.Generic;
using Domain;

namespace Integration.Concepts.Components.Loading
{
    public interface IInstancesInfoReader<out TRead>
    {
        IEnumerable<TRead> GetByExtId(IEnumerable<string> extIds);
    }
}
