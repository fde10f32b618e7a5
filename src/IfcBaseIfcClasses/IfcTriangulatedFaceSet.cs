/*
 * Holds a triangulated face set's Closed flag and its Normals, CoordIndex and PnIndex aggregates.
 * The aggregates are cached in private fields. LoadValues fills these fields from a database row,
 * and the setters fill them after first writing through ObjectStore. The getters call EnsureLoaded
 * and then fetch the current aggregate from ObjectStore.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Ifc;
using Ifc.Base.IfcClasses;

namespace Ifc.Base.IfcClasses
{
    public class IfcTriangulatedFaceSet : IfcTessellatedFaceSet
    {
        
        #region Attributes

        /// <summary>
        /// A null field means the aggregate was never filled or was set to null; the getters then
        /// return null without asking ObjectStore.
        /// </summary>
        private Aggregate<IfcParameterValue> aggNormals;
        private Aggregate<IfcPositiveInteger> aggCoordIndex;
        private Aggregate<IfcPositiveInteger> aggPnIndex;

        public IfcBoolean Closed { get { return (IfcBoolean)(bool?)Attributes["Closed"]; } set { SetAttribute("Closed", (bool?)value); } }

        public Aggregate<IfcParameterValue> Normals{ get { EnsureLoaded(); if (aggNormals == null) return null; else return ObjectStore.Get<Aggregate<IfcParameterValue>>(aggNormals); } set { ObjectStore.SetAggregateAttribute(this, "Normals", value); aggNormals = value; } }

        public Aggregate<IfcPositiveInteger> CoordIndex{ get { EnsureLoaded(); if (aggCoordIndex == null) return null; else return ObjectStore.Get<Aggregate<IfcPositiveInteger>>(aggCoordIndex); } set { ObjectStore.SetAggregateAttribute(this, "CoordIndex", value); aggCoordIndex = value; } }

        public Aggregate<IfcPositiveInteger> PnIndex{ get { EnsureLoaded(); if (aggPnIndex == null) return null; else return ObjectStore.Get<Aggregate<IfcPositiveInteger>>(aggPnIndex); } set { ObjectStore.SetAggregateAttribute(this, "PnIndex", value); aggPnIndex = value; } }

        #endregion


        /// <summary>
        /// Runs the base loader first. Then, for each aggregate column present in the row, it reads
        /// the stored long id and resolves it into an aggregate through ObjectStore. A missing
        /// column, or a DBNull value (which Field&lt;long?&gt; reads as null), leaves the field
        /// unchanged.
        /// </summary>
        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            var cols = row.Table.Columns;

            #region Attributes

            long? Normals = null;
            if (cols.Contains("Normals")) Normals = row.Field<long?>("Normals");
            if (Normals.HasValue) aggNormals = ObjectStore.Get<Aggregate<IfcParameterValue>>(Normals.Value);

            long? CoordIndex = null;
            if (cols.Contains("CoordIndex")) CoordIndex = row.Field<long?>("CoordIndex");
            if (CoordIndex.HasValue) aggCoordIndex = ObjectStore.Get<Aggregate<IfcPositiveInteger>>(CoordIndex.Value);

            long? PnIndex = null;
            if (cols.Contains("PnIndex")) PnIndex = row.Field<long?>("PnIndex");
            if (PnIndex.HasValue) aggPnIndex = ObjectStore.Get<Aggregate<IfcPositiveInteger>>(PnIndex.Value);
            #endregion

        }
    }

}
