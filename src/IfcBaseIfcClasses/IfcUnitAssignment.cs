/*
 * Holds the Units aggregate of a unit assignment, cached in a field and resolved through
 * ObjectStore.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public class IfcUnitAssignment : Instance
    {
        
        #region Attributes

        private Aggregate<IfcUnit> aggUnits;

        public Aggregate<IfcUnit> Units{ get { EnsureLoaded(); if (aggUnits == null) return null; else return ObjectStore.Get<Aggregate<IfcUnit>>(aggUnits); } set { ObjectStore.SetAggregateAttribute(this, "Units", value); aggUnits = value; } }

        #endregion


        /// <summary>
        /// Reads only the Units column, and no base.LoadValues call is made here; a missing or null
        /// column leaves the cached aggregate unchanged.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            var cols = row.Table.Columns;

            #region Attributes

            long? Units = null;
            if (cols.Contains("Units")) Units = row.Field<long?>("Units");
            if (Units.HasValue) aggUnits = ObjectStore.Get<Aggregate<IfcUnit>>(Units.Value);
            #endregion

        }
    }

}
