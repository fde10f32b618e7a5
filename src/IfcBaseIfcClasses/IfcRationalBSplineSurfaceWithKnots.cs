/*
 * Gives the knotted B-spline surface a WeightsData aggregate, using the same pattern as the
 * rational curve class. The base class loads its columns first. The weights id is then resolved
 * through ObjectStore and cached, and the property returns the cached object through ObjectStore
 * on every read.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcRationalBSplineSurfaceWithKnots : IfcBSplineSurfaceWithKnots
    {
        private Aggregate<IfcReal> aggWeightsData;

        public Aggregate<IfcReal> WeightsData
        {
            get
            {
              EnsureLoaded();
              if(this.aggWeightsData == null) return null;
              return ObjectStore.Get<Aggregate<IfcReal>>(this.aggWeightsData);
            }
            set
            {
                // The store call comes first, so a throwing SetAggregateAttribute leaves
                // aggWeightsData untouched.
                ObjectStore.SetAggregateAttribute<IfcReal>(this, "WeightsData", value);
                this.aggWeightsData = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection attrs = (DataColumnCollection)row.Table.Columns;
            long? WeightsData = null;
            // Field<long?> turns DBNull into null. It throws InvalidCastException if the column
            // holds another type, such as int.
            if (attrs.Contains("WeightsData")) WeightsData = row.Field<long?>("WeightsData");
            if (WeightsData.HasValue) this.aggWeightsData = ObjectStore.Get<Aggregate<IfcReal>>((long)WeightsData, false);
         }
    }
}
