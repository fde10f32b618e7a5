/*
 * Holds a time stamp string in the Attributes table and an untyped list of values as an
 * object-store handle. Its LoadValues reads only the ListValues column. A missing column or a null
 * key leaves the list null.
 */
using System;
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcIrregularTimeSeriesValue : Instance
	{
		 private Aggregate<object> aggListValues;
		#region Explicit attribute properties
		public IfcDateTime /*IfcDateTime*/ TimeStamp
		{
		  get { return (IfcDateTime)(string)Attributes["TimeStamp"]; }
		  set { this.SetAttribute<string>(/*IfcDateTime*/"TimeStamp", (string)value); }
		}
		/// <summary>
		/// Elements are typed as object, so callers must check each one's runtime type before use.
		/// </summary>
		public Aggregate<object> /*LIST[1:?] of IfcValue*/ ListValues
		{
		  get { EnsureLoaded();  if (aggListValues == null) return null; else return ObjectStore.Get<Aggregate<object>>(aggListValues); }
		  set { ObjectStore.SetAggregateAttribute<object>(this, "ListValues", value); aggListValues = value; }
		}
		#endregion
		#region Methods
		protected override void LoadValues(DataRow row)
		{
			DataColumnCollection cols = row.Table.Columns;
			{
			  long? valueOfKey = null;
			  if (cols.Contains("ListValues"))
				valueOfKey = row.Field<long?>("ListValues");
			  if (valueOfKey != null)
				aggListValues = ObjectStore.Get<Aggregate<object>>(valueOfKey.Value, false, null);
			}
		}
		#endregion
	}
}
