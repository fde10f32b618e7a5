/*
 * Represents a named unit defined by a conversion factor. Name is stored in Attributes, while
 * ConversionFactor and the inverse HasExternalReference aggregate are held as cached references.
 * LoadValues fills both references from id columns of a data row after the base unit columns, the
 * getters resolve them through ObjectStore, and only ConversionFactor can be written.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcConversionBasedUnit : IfcNamedUnit, IfcResourceObjectSelect, ISelectClass, IInstance
    {
        #region Fields
        private IfcMeasureWithUnit refConversionFactor;
        private Aggregate<IfcExternalReferenceRelationship> invAggHasExternalReference;
        #endregion

        #region Properties
        
        public IfcLabel Name { get { return (IfcLabel)(string)Attributes["Name"]; } 
            set { SetAttribute("Name", (string)value); } }
        public IfcMeasureWithUnit ConversionFactor
        {
            get
            {
                EnsureLoaded();
                // Returns null until a factor id has been loaded or a value assigned.
                return refConversionFactor == null ? null : ObjectStore.Get<IfcMeasureWithUnit>(refConversionFactor);
            }
            set
            {
                // The store is updated before the cached field, so if SetInstanceAttribute throws,
                // the local reference still points at the old factor.
                ObjectStore.SetInstanceAttribute(this, "ConversionFactor", value);
                refConversionFactor = value;
            }
        }
        public Aggregate<IfcExternalReferenceRelationship> HasExternalReference
        {
            get
            {
                EnsureLoaded();
                return invAggHasExternalReference == null ? (Aggregate<IfcExternalReferenceRelationship>)null : ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(invAggHasExternalReference); 
            }
        }
        #endregion

        #region Methods
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? value;
            value = null;
            if (columns.Contains("ConversionFactor"))
            { value = row.Field<long?>("ConversionFactor"); } 
            if (value.HasValue) refConversionFactor = ObjectStore.Get<IfcMeasureWithUnit>(value.Value, false, (DataRow)null);
            // Resetting value here keeps the ConversionFactor id from being reused for
            // HasExternalReference when that column is missing from the table.
            value = null;
            if (columns.Contains("HasExternalReference"))
            { value = row.Field<long?>("HasExternalReference"); } 
            if (value.HasValue) invAggHasExternalReference = ObjectStore.Get<Aggregate<IfcExternalReferenceRelationship>>(value.Value, false, (DataRow)null);
        }
        #endregion
    }
}
