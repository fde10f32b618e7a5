/*
 * Holds a path's ordered oriented edges as one aggregate reference. LoadValues resolves the
 * EdgeList id from a DataRow through ObjectStore after the base class loads its own values. The
 * EdgeList getter returns null until LoadValues or the setter supplies a value.
 */
namespace Ifc.Base.IfcClasses
{
    using System.Data;

    /// <summary>
    /// <para>A finite ordered collection of oriented edges.</para>
    /// </summary>
    public class IfcPath : IfcTopologicalRepresentationItem
    {
        private Aggregate<IfcOrientedEdge> aggEdgeList = null;
        /// <summary>
        /// <para>The oriented edges constituting the path.</para>
        /// </summary>
        public Aggregate<IfcOrientedEdge> EdgeList
        {
            get
            {
                this.EnsureLoaded();
                if (this.aggEdgeList == null) return null;
                return ObjectStore.Get<Aggregate<IfcOrientedEdge>> (this.aggEdgeList);
            }

            set
            {
                ObjectStore.SetAggregateAttribute<IfcOrientedEdge>(this, "EdgeList", value);
                this.aggEdgeList = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);

            DataColumnCollection cols = row.Table.Columns;

            long? refValue;

            refValue = null;
            // An absent column or a DBNull value leaves aggEdgeList unchanged, so a row without an
            // edge list keeps any aggregate set earlier.
            if (cols.Contains("EdgeList"))
                refValue = row.Field<long?>("EdgeList");
            if (refValue.HasValue)
                this.aggEdgeList = ObjectStore.Get<Aggregate<IfcOrientedEdge>>(refValue.Value);
        }
    }
}
