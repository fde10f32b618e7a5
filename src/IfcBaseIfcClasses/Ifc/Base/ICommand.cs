/*
 * Declares the query side of a store: selecting instance rows by class, attributes and condition,
 * and fetching one instance row or an aggregate's rows by id.
 */
using System.Data;

namespace Ifc.Base
{
    public interface ICommand
    {
        DataTable SelectInstances(string instanceClass, string attributes, string condition,
            bool includeSubTypes, int limit = 0);

        DataTable SelectInstances(string instanceClass);
        DataRow GetInstance(long instanceId);

        DataTable GetAggregate(long instanceId);
    }
}
