/*
 * Represents a loop as an aggregate of oriented edges. The aggregate is cached in a field that
 * LoadValues fills from the EdgeList id column and the setter fills after
 * ObjectStore.SetAggregateAttribute; the getter resolves it through the ObjectStore.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    using System.Data;
    
    
    public class IfcEdgeLoop : IfcLoop
    {
        
        private Aggregate<IfcOrientedEdge> aggEdgeList;

        public Aggregate<IfcOrientedEdge> EdgeList
        {
            get
            {
                this.EnsureLoaded();
                if ((this.aggEdgeList == null))
                {
                    return null;
                }
                return ObjectStore.Get<Aggregate<IfcOrientedEdge>>(aggEdgeList);
            }
            set
            {
                // The store is written before the cache, so a throwing call leaves the old
                // aggregate cached. Assigning null makes the getter return null.
                ObjectStore.SetAggregateAttribute(this, "EdgeList", value);
                this.aggEdgeList = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? value = default(long?);
            if (columns.Contains("EdgeList"))
            {
                value = row.Field<long?>("EdgeList");
            }
            // Without the column, or with a DBNull cell, the cached aggregate keeps its previous
            // value.
            if (value.HasValue)
            {
                this.aggEdgeList = ObjectStore.Get<Aggregate<IfcOrientedEdge>>(value.Value, false, null);
            }
        }
    }
}
