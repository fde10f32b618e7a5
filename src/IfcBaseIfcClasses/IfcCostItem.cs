/*
 * A cost item control with an optional PredefinedType in Attributes and two writable aggregates:
 * its cost values and its physical quantities. LoadValues resolves both aggregates from id columns
 * after the control columns are loaded. Getters return them through ObjectStore after
 * EnsureLoaded, and setters register the new aggregate with ObjectStore before caching it.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using Microsoft.CSharp;
using Microsoft.CSharp.RuntimeBinder;
using System.Dynamic;
using Ifc.Base; 

namespace Ifc.Base.IfcClasses
{
    public class IfcCostItem : IfcControl
    {
        #region Fields
        private Aggregate<IfcCostValue> aggCostValues;
        private Aggregate<IfcPhysicalQuantity> aggCostQuantities;
        #endregion

        #region Properties
        
        /// <summary>
        /// An exact member-name string or a stored enum value gives the type; anything else gives
        /// null.
        /// </summary>
        public IfcCostItemTypeEnum? PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCostItemTypeEnum), value)) { return (IfcCostItemTypeEnum)Enum.Parse(typeof(IfcCostItemTypeEnum), (String)value); } if (value is IfcCostItemTypeEnum) { return (IfcCostItemTypeEnum)value; } return null; } 
            set { SetAttribute("PredefinedType", value); } }
        public Aggregate<IfcCostValue> CostValues
        {
            get
            {
                EnsureLoaded();
                return aggCostValues == null ? (Aggregate<IfcCostValue>)null : ObjectStore.Get<Aggregate<IfcCostValue>>(aggCostValues); 
            }
            set
            { 
                // Because SetAggregateAttribute is called first, the cached field changes only
                // after the store call returns. Assigning null caches null, after which the getter
                // returns null.
                ObjectStore.SetAggregateAttribute(this, "CostValues", value); 
                aggCostValues = value; 
            }
        }
        public Aggregate<IfcPhysicalQuantity> CostQuantities
        {
            get
            {
                EnsureLoaded();
                return aggCostQuantities == null ? (Aggregate<IfcPhysicalQuantity>)null : ObjectStore.Get<Aggregate<IfcPhysicalQuantity>>(aggCostQuantities); 
            }
            set
            { 
                ObjectStore.SetAggregateAttribute(this, "CostQuantities", value); 
                aggCostQuantities = value; 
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
            if (columns.Contains("CostValues"))
            { value = row.Field<long?>("CostValues"); } 
            if (value.HasValue) aggCostValues = ObjectStore.Get<Aggregate<IfcCostValue>>(value.Value, false, (DataRow)null);
            // Cleared again so that a CostValues id cannot be reused as the CostQuantities id when
            // the second column is missing.
            value = null;
            if (columns.Contains("CostQuantities"))
            { value = row.Field<long?>("CostQuantities"); } 
            if (value.HasValue) aggCostQuantities = ObjectStore.Get<Aggregate<IfcPhysicalQuantity>>(value.Value, false, (DataRow)null);
        }
        #endregion
    }
}
