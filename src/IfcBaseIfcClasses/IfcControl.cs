/*
 * Abstract base for control objects that keeps an Identification string in Attributes and a
 * read-only inverse aggregate of control assignments. LoadValues resolves that aggregate from the
 * row's Controls column after the inherited columns are loaded.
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
    public abstract class IfcControl : IfcObject
    {
        #region Fields
        private Aggregate<IfcRelAssignsToControl> invAggControls;
        #endregion

        #region Properties
        
        public IfcIdentifier Identification { get { return (IfcIdentifier)(string)Attributes["Identification"]; } 
            set { SetAttribute("Identification", (string)value); } }
        public Aggregate<IfcRelAssignsToControl> Controls
        {
            get
            {
                EnsureLoaded();
                return invAggControls == null ? (Aggregate<IfcRelAssignsToControl>)null : ObjectStore.Get<Aggregate<IfcRelAssignsToControl>>(invAggControls); 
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
            if (columns.Contains("Controls"))
            { value = row.Field<long?>("Controls"); } 
            // When the Controls column is absent or its cell is null, value stays null and
            // invAggControls is left as it was, so Controls keeps returning null.
            if (value.HasValue) invAggControls = ObjectStore.Get<Aggregate<IfcRelAssignsToControl>>(value.Value, false, (DataRow)null);
        }
        #endregion
    }
}
