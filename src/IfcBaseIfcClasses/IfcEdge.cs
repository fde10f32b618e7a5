/*
 * Models an edge through two vertex references, each cached as an Unknown wrapper around a store
 * id. LoadValues fills them from the EdgeStart and EdgeEnd id columns. The setters fill them with
 * the id returned by ObjectStore.SetInstanceAttribute, and each getter resolves its wrapper to an
 * IfcVertex through the ObjectStore.
 */
namespace Ifc.Base.IfcClasses
{
    using System;
    using Ifc.Base;
    using System.Data;
    
    
    public class IfcEdge : IfcTopologicalRepresentationItem
    {
        
        /// <summary>
        /// Null until a row supplies an EdgeStart id or the setter runs. While it stays null, the
        /// getter returns null.
        /// </summary>
        private Unknown refEdgeStart;
        
        private Unknown refEdgeEnd;

        public IfcVertex EdgeStart
        {
            get
            {
                this.EnsureLoaded();
                if ((this.refEdgeStart == null))
                {
                    return null;
                }
                return ObjectStore.Get<IfcVertex>(refEdgeStart);
            }
            set
            {
                // The wrapper is built from the id the store returns, so after any assignment the
                // field is non-null and later reads go through ObjectStore.Get.
                long stepId = ObjectStore.SetInstanceAttribute(this, "EdgeStart", value);
                this.refEdgeStart = new Unknown(stepId);
            }
        }
        public IfcVertex EdgeEnd
        {
            get
            {
                this.EnsureLoaded();
                if ((this.refEdgeEnd == null))
                {
                    return null;
                }
                return ObjectStore.Get<IfcVertex>(refEdgeEnd);
            }
            set
            {
                long stepId = ObjectStore.SetInstanceAttribute(this, "EdgeEnd", value);
                this.refEdgeEnd = new Unknown(stepId);
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? value = default(long?);
            if (columns.Contains("EdgeStart"))
            {
                value = row.Field<long?>("EdgeStart");
            }
            if (value.HasValue)
            {
                this.refEdgeStart = new Unknown(value.Value);
            }
            // A separate local stops an EdgeStart id from being reused as EdgeEnd when the EdgeEnd
            // column is absent.
            long? value2 = default(long?);
            if (columns.Contains("EdgeEnd"))
            {
                value2 = row.Field<long?>("EdgeEnd");
            }
            if (value2.HasValue)
            {
                this.refEdgeEnd = new Unknown(value2.Value);
            }
        }
    }
}
