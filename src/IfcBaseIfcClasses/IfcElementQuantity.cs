/*
 * Element quantity set with a MethodOfMeasurement label and a Quantities aggregate, whose
 * reference is loaded from a DataRow id column and fetched through ObjectStore on each read.
 */
using System;
using System.Data;
using System.Linq;
namespace Ifc.Base.IfcClasses {
    public class IfcElementQuantity : IfcQuantitySet {
        public IfcLabel MethodOfMeasurement
        {
            get {  return (IfcLabel) (string)Attributes["MethodOfMeasurement"]; }
            set { SetAttribute<string>("MethodOfMeasurement", (string) value); }
        }
        /// <summary>
        /// Filled by LoadValues or by the setter; null means no aggregate is known.
        /// </summary>
        private Aggregate<IfcPhysicalQuantity> aggQuantities;
        public Aggregate<Ifc.Base.IfcClasses.IfcPhysicalQuantity> Quantities { 
            get {
                EnsureLoaded();
                if (aggQuantities == null)
                    return null;
                return ObjectStore.Get<Aggregate<Ifc.Base.IfcClasses.IfcPhysicalQuantity>>(aggQuantities);
            }
            // The store is updated before the cached field, so the field changes only if
            // SetAggregateAttribute returns normally.
            set { ObjectStore.SetAggregateAttribute<IfcPhysicalQuantity>(this, "Quantities", value);
                aggQuantities = value; }
        }

        protected override void LoadValues(DataRow row) {
            base.LoadValues(row);
            DataColumnCollection cols = row.Table.Columns;
            long? id;
            id = null;
            // The column is optional, and a DBNull cell reads as null, leaving the field
            // unchanged.
            if (cols.Contains("Quantities"))
                id = row.Field<long?>("Quantities");
            if (id != null)
                this.aggQuantities = ObjectStore.Get<Aggregate<IfcPhysicalQuantity>>((long)id, false);
        }
    }
}
