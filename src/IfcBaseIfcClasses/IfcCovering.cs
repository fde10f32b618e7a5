/*
 * A covering element with an optional PredefinedType and two read-only inverse aggregates: the
 * relationships that tie it to spaces and to building elements. LoadValues fills both aggregates
 * from id columns after the base element columns, and the getters return them through ObjectStore
 * once EnsureLoaded has run.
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
    public class IfcCovering : IfcBuiltElement
    {
        #region Fields
        private Aggregate<IfcRelCoversSpaces> invAggCoversSpaces;
        private Aggregate<IfcRelCoversBldgElements> invAggCoversElements;
        #endregion

        #region Properties
        
        /// <summary>
        /// Yields null unless the stored value is an IfcCoveringTypeEnum or a non-empty string that
        /// names a member exactly.
        /// </summary>
        public IfcCoveringTypeEnum? PredefinedType { get { object value = Attributes["PredefinedType"]; if (value is String && !string.IsNullOrEmpty((String)value) && Enum.IsDefined(typeof(IfcCoveringTypeEnum), value)) { return (IfcCoveringTypeEnum)Enum.Parse(typeof(IfcCoveringTypeEnum), (String)value); } if (value is IfcCoveringTypeEnum) { return (IfcCoveringTypeEnum)value; } return null; } 
            set { SetAttribute("PredefinedType", value); } }
        public Aggregate<IfcRelCoversSpaces> CoversSpaces
        {
            get
            {
                EnsureLoaded();
                // Null means no CoversSpaces id was loaded. With no setter, LoadValues is the only
                // place this field is set.
                return invAggCoversSpaces == null ? (Aggregate<IfcRelCoversSpaces>)null : ObjectStore.Get<Aggregate<IfcRelCoversSpaces>>(invAggCoversSpaces); 
            }
        }
        public Aggregate<IfcRelCoversBldgElements> CoversElements
        {
            get
            {
                EnsureLoaded();
                return invAggCoversElements == null ? (Aggregate<IfcRelCoversBldgElements>)null : ObjectStore.Get<Aggregate<IfcRelCoversBldgElements>>(invAggCoversElements); 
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
            if (columns.Contains("CoversSpaces"))
            { value = row.Field<long?>("CoversSpaces"); } 
            if (value.HasValue) invAggCoversSpaces = ObjectStore.Get<Aggregate<IfcRelCoversSpaces>>(value.Value, false, (DataRow)null);
            // Resetting value stops the CoversSpaces id from being applied to CoversElements when
            // that column is missing or its cell is null.
            value = null;
            if (columns.Contains("CoversElements"))
            { value = row.Field<long?>("CoversElements"); } 
            if (value.HasValue) invAggCoversElements = ObjectStore.Get<Aggregate<IfcRelCoversBldgElements>>(value.Value, false, (DataRow)null);
        }
        #endregion
    }
}
