/*
 * A contract for an attribute whose options are fetched per item, with a flag saying whether the
 * set is fixed.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Import
{
    public interface IHasOptionsAttribute
    {
        bool IsFixedSetOfOptions { get; }

        IEnumerable<object> GetOptions(object forItem);
    }
}
