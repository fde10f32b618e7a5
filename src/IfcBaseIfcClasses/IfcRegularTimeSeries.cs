/*
 * Extends a time series with a fixed TimeStep and a Values aggregate. TimeStep lives in the
 * inherited attribute map as a nullable double. Values is cached from a row id by LoadValues after
 * the base class loads, and it is resolved through ObjectStore on read.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
    public class IfcRegularTimeSeries : IfcTimeSeries
    {
        private Aggregate<IfcTimeSeriesValue> aggValues;

        public IfcTimeMeasure TimeStep {
            get
            {
                // The stored value must be a boxed double or null for the double? unboxing to
                // succeed.
                return (IfcTimeMeasure)(double?)Attributes["TimeStep"];
            }
            set
            {
                this.SetAttribute<double?>("TimeStep", (double?)value);
            }
        }

        public Aggregate<IfcTimeSeriesValue> Values
        {
            get
            {
              EnsureLoaded();
              if(this.aggValues == null) return null;
              return ObjectStore.Get<Aggregate<IfcTimeSeriesValue>>(this.aggValues);
            }
            set
            {
                ObjectStore.SetAggregateAttribute<IfcTimeSeriesValue>(this, "Values", value);
                this.aggValues = value;
            }
        }

        protected override void LoadValues(DataRow row)
        {
            base.LoadValues(row);
            DataColumnCollection attrs = (DataColumnCollection)row.Table.Columns;
            long? Values = null;
            if (attrs.Contains("Values")) Values = row.Field<long?>("Values");
            // A missing column or a null cell keeps the previous aggValues. For example, an id of
            // 9 caches ObjectStore.Get<Aggregate<IfcTimeSeriesValue>>(9, false).
            if (Values.HasValue) this.aggValues = ObjectStore.Get<Aggregate<IfcTimeSeriesValue>>((long)Values, false);
         }
    }
}
