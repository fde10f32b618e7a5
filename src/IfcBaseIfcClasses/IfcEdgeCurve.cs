/*
 * Extends the edge with a SameSense flag kept in Attributes and an EdgeGeometry curve reference.
 * The curve reference is cached as an Unknown id wrapper and is loaded, set and resolved like the
 * inherited vertex references.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    using System.Data;
    
    
    public class IfcEdgeCurve : IfcEdge, IfcCurveOrEdgeCurve, ISelectClass, IInstance
    {
        
        private Unknown refEdgeGeometry;
        
        public IfcBoolean SameSense
        {
            get
            {
                // Unboxed to bool?, so a missing entry reads as null and a non-boolean entry
                // throws InvalidCastException.
                return ((IfcBoolean)((bool?)(Attributes["SameSense"])));
            }
            set
            {
                this.SetAttribute<bool?>("SameSense", ((bool?)(value)));
            }
        }
        public IfcCurve EdgeGeometry
        {
            get
            {
                this.EnsureLoaded();
                if ((this.refEdgeGeometry == null))
                {
                    return null;
                }
                return ObjectStore.Get<IfcCurve>(refEdgeGeometry);
            }
            set
            {
                long stepId = ObjectStore.SetInstanceAttribute(this, "EdgeGeometry", value);
                this.refEdgeGeometry = new Unknown(stepId);
            }
        }
        protected override void LoadValues(DataRow row)
        {
            // The base call loads EdgeStart and EdgeEnd from the same row before EdgeGeometry is
            // read.
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? value = default(long?);
            if (columns.Contains("EdgeGeometry"))
            {
                value = row.Field<long?>("EdgeGeometry");
            }
            // A missing column or a DBNull cell leaves refEdgeGeometry as it was.
            if (value.HasValue)
            {
                this.refEdgeGeometry = new Unknown(value.Value);
            }
        }
    }
}
