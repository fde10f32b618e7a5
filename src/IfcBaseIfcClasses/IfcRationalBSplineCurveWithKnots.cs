/*
 * Adds a WeightsData aggregate to the knotted B-spline curve. LoadValues caches the aggregate that
 * ObjectStore returns for a row's id column. The property returns that cached object through
 * ObjectStore.Get on read and registers new values with ObjectStore before caching them.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcRationalBSplineCurveWithKnots : IfcBSplineCurveWithKnots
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
                // ObjectStore is updated before the field. If SetAggregateAttribute throws, the
                // previously cached aggregate stays in place.
                ObjectStore.SetAggregateAttribute<IfcReal>(this, "WeightsData", value);
                this.aggWeightsData = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection attrs = (DataColumnCollection)row.Table.Columns;
            long? WeightsData = null;
            // A missing column or a null cell leaves aggWeightsData unchanged. For example, a cell
            // holding 42 becomes ObjectStore.Get<Aggregate<IfcReal>>(42, false).
            if (attrs.Contains("WeightsData")) WeightsData = row.Field<long?>("WeightsData");
            if (WeightsData.HasValue) this.aggWeightsData = ObjectStore.Get<Aggregate<IfcReal>>((long)WeightsData, false);
         }
    }
}
