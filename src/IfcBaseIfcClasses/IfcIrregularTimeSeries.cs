/*
 * Adds a list of irregular time-series values held as an object-store handle. After the base
 * loader runs, a non-null Values key is resolved with ObjectStore.Get and kept. The getter
 * re-resolves that handle after EnsureLoaded and returns null when none was set or loaded.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcIrregularTimeSeries : IfcTimeSeries
	{
		 private Aggregate<IfcIrregularTimeSeriesValue> aggValues;
		#region Explicit attribute properties
		public Aggregate<IfcIrregularTimeSeriesValue> /*LIST[1:?] IfcMaxLibControls.IfcIrregularTimeSeriesValue*/ Values
		{
		  get { EnsureLoaded();  if (aggValues == null) return null; else return ObjectStore.Get<Aggregate<IfcIrregularTimeSeriesValue>>(aggValues); }
		  set { ObjectStore.SetAggregateAttribute<IfcIrregularTimeSeriesValue>(this, "Values", value); aggValues = value; }
		}
		#endregion
		#region Methods
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			{
				DataColumnCollection cols = row.Table.Columns;
				{
				  long? valueOfKey = null;
				  if (cols.Contains("Values"))
					valueOfKey = row.Field<long?>("Values");
				  if (valueOfKey != null)
					aggValues = ObjectStore.Get<Aggregate<IfcIrregularTimeSeriesValue>>(valueOfKey.Value, false, null);
				}
			}
		}
		#endregion
	}
}
