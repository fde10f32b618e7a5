/*
 * Declares an aggregate: a list that is also an IInstance, which can be filled from a DataTable.
 */
using System.Collections;
using System.Data;

namespace Ifc.Base
{
    public interface IAggregate : IList, IInstance
    {
        void Load(DataTable table);
    }
}
