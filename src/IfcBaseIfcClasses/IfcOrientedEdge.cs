namespace Ifc.Base.IfcClasses
{
    using System.Data;

    /// <summary>
    /// <para>Directed connection between two vertices.</para>
    /// </summary>
    public class IfcOrientedEdge : IfcEdge
    {
        /// <summary>
        /// <para>Flag determining, whether the orientation of the <em>Edge</em> element is the same as the resulting oriented edge, or whether the <em>Edge</em> is used in reversed order.</para>
        /// </summary>
        public IfcBoolean Orientation
        {
            get
            {
                // The value must be a boxed bool or null. A null passes through to IfcBoolean, so
                // an edge with no stored orientation yields the IfcBoolean form of null.
                return (IfcBoolean)(bool?)this.Attributes["Orientation"];
            }
            set
            {
                this.SetAttribute<bool?>("Orientation", (bool?)value);
            }
        }

        /// <summary>
        /// Held as an Unknown wrapping the raw id. The typed IfcEdge is resolved only in the
        /// getter, so loading does not need to know the concrete subtype.
        /// </summary>
        private Unknown refEdgeElement = null;
        /// <summary>
        /// <para>The edge element on which the directed edge is based.</para>
        /// </summary>
        public IfcEdge EdgeElement
        {
            get
            {
                this.EnsureLoaded();
                if (this.refEdgeElement == null) return null;
                return ObjectStore.Get<IfcEdge> (this.refEdgeElement);
            }

            set
            {
                // The id returned by the store write is wrapped, instead of caching the IfcEdge
                // passed in. For example, if the store returns id 42, the field becomes
                // Unknown(42), and the next get resolves id 42 again.
                long refValue = ObjectStore.SetInstanceAttribute<IfcEdge>(this, "EdgeElement", value);
                this.refEdgeElement = new Unknown(refValue);
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);

            DataColumnCollection cols = row.Table.Columns;

            long? refValue;

            refValue = null;
            if (cols.Contains("EdgeElement"))
            {
                refValue = row.Field<long?>("EdgeElement");
            }
            if (refValue.HasValue)
            {
                // Only the id is captured here. No object lookup happens until EdgeList or
                // EdgeElement consumers read the property.
                this.refEdgeElement = new Unknown(refValue.Value);
            }
        }
    }
}
