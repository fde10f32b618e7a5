/*
 * Abstract coordinate reference system with Name, Description and GeodeticDatum strings in the
 * Attributes table. It also has two read-only inverse aggregates: the coordinate operations that
 * use it and its well-known text entries. Both aggregates are resolved from id columns in
 * LoadValues, and their getters call EnsureLoaded before returning them through ObjectStore.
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
    public abstract class IfcCoordinateReferenceSystem : Instance, IfcCoordinateReferenceSystemSelect, ISelectClass, IInstance
    {
        #region Fields
        private Aggregate<IfcCoordinateOperation> invAggHasCoordinateOperation;
        private Aggregate<IfcWellKnownText> invAggWellKnownText;
        #endregion

        #region Properties
        
        /// <summary>
        /// These three string properties read and write the Attributes table directly and keep no
        /// field of their own.
        /// </summary>
        public IfcLabel Name { get { return (IfcLabel)(string)Attributes["Name"]; } 
            set { SetAttribute("Name", (string)value); } }
        public IfcText Description { get { return (IfcText)(string)Attributes["Description"]; } 
            set { SetAttribute("Description", (string)value); } }
        public IfcIdentifier GeodeticDatum { get { return (IfcIdentifier)(string)Attributes["GeodeticDatum"]; } 
            set { SetAttribute("GeodeticDatum", (string)value); } }
        public Aggregate<IfcCoordinateOperation> HasCoordinateOperation
        {
            get
            {
                EnsureLoaded();
                // Returns null when no HasCoordinateOperation id was loaded. There is no setter,
                // so only LoadValues can fill this aggregate.
                return invAggHasCoordinateOperation == null ? (Aggregate<IfcCoordinateOperation>)null : ObjectStore.Get<Aggregate<IfcCoordinateOperation>>(invAggHasCoordinateOperation); 
            }
        }
        public Aggregate<IfcWellKnownText> WellKnownText
        {
            get
            {
                EnsureLoaded();
                // The same null rule applies when no WellKnownText id was loaded.
                return invAggWellKnownText == null ? (Aggregate<IfcWellKnownText>)null : ObjectStore.Get<Aggregate<IfcWellKnownText>>(invAggWellKnownText); 
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// This override calls base.LoadValues, then populates the two inverse links below
        /// from the row.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection columns = row.Table.Columns;
            long? value;
            value = null;
            if (columns.Contains("HasCoordinateOperation"))
            { value = row.Field<long?>("HasCoordinateOperation"); } 
            if (value.HasValue) invAggHasCoordinateOperation = ObjectStore.Get<Aggregate<IfcCoordinateOperation>>(value.Value, false, (DataRow)null);
            // value is reset between columns so that a HasCoordinateOperation id is not taken as
            // the WellKnownText id when that second column is absent.
            value = null;
            if (columns.Contains("WellKnownText"))
            { value = row.Field<long?>("WellKnownText"); } 
            if (value.HasValue) invAggWellKnownText = ObjectStore.Get<Aggregate<IfcWellKnownText>>(value.Value, false, (DataRow)null);
        }
        #endregion
    }
}
