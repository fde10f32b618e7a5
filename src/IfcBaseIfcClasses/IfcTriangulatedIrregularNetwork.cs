/*
 * Adds a Flags integer aggregate to the triangulated face set; it is cached, set and loaded the
 * same way as the base class's aggregates.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public class IfcTriangulatedIrregularNetwork : IfcTriangulatedFaceSet
    {
        
        #region Attributes

        private Aggregate<IfcInteger> aggFlags;

        public Aggregate<IfcInteger> Flags{ get { EnsureLoaded(); if (aggFlags == null) return null; else return ObjectStore.Get<Aggregate<IfcInteger>>(aggFlags); } set { ObjectStore.SetAggregateAttribute(this, "Flags", value); aggFlags = value; } }

        #endregion


        /// <summary>
        /// Base loading runs first, so Normals, CoordIndex and PnIndex are filled before Flags;
        /// Flags stays unchanged when its column is absent or null.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            var cols = row.Table.Columns;

            #region Attributes

            long? Flags = null;
            if (cols.Contains("Flags")) Flags = row.Field<long?>("Flags");
            if (Flags.HasValue) aggFlags = ObjectStore.Get<Aggregate<IfcInteger>>(Flags.Value);
            #endregion

        }
    }

}
