/*
 * Models a metric constraint with a Benchmark enum and a ValueSource label in Attributes, plus a
 * data value reference and an optional reference path. LoadValues runs the base loader, wraps the
 * DataValue id in Unknown since the property is typed only as the IfcMetricValueSelect interface,
 * and resolves ReferencePath to a typed IfcReference. The getters call EnsureLoaded and then
 * resolve their references through ObjectStore.
 */
using System;
using System.Reflection;
using System.Data;
using System.Linq;

namespace Ifc.Base.IfcClasses
{   
	public class IfcMetric : IfcConstraint
	{
			
		private IInstance refDataValue;
		private IfcReference refReferencePath;

		/// <summary>
		/// Falls back to EQUALTO when the attribute is unset, empty, or a string that is not an
		/// exact member name.
		/// </summary>
		public IfcBenchmarkEnum Benchmark { get { if (Attributes["Benchmark"] is String && !String.IsNullOrEmpty((String)Attributes["Benchmark"]) && Enum.IsDefined(typeof(IfcBenchmarkEnum), Attributes["Benchmark"])) return (IfcBenchmarkEnum)Enum.Parse(typeof(IfcBenchmarkEnum), (String)Attributes["Benchmark"]); if (Attributes["Benchmark"] is IfcBenchmarkEnum) return (IfcBenchmarkEnum)Attributes["Benchmark"]; return IfcBenchmarkEnum.EQUALTO; } set { SetAttribute("Benchmark", value); } }
		public IfcLabel ValueSource { get { return (IfcLabel)(String)Attributes["ValueSource"]; } set { SetAttribute("ValueSource", (String)value); } }
		public IfcMetricValueSelect DataValue
		{
			get
			{
				EnsureLoaded();
				if (refDataValue != null) return (IfcMetricValueSelect)ObjectStore.Get(refDataValue);
				return null;
			}
			set
			{
				// The select value must be an Instance for this cast to succeed.
				ObjectStore.SetInstanceAttribute(this, "DataValue", (Instance)value);
				refDataValue = value;
			}
		}
		public IfcReference ReferencePath
		{
			get
			{
				EnsureLoaded();
				if (refReferencePath != null) return ObjectStore.Get<IfcReference>(refReferencePath);
				return null;
			}
			set
			{
				ObjectStore.SetInstanceAttribute(this, "ReferencePath", value);
				refReferencePath = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection cols = row.Table.Columns;

			Nullable<Int64> dvid = null;
			if (cols.Contains("DataValue")) dvid = row.Field<Nullable<Int64>>("DataValue");
			if (dvid != null) refDataValue = new Unknown(dvid.Value);

		    Nullable<Int64> rpid = null;
		    if (cols.Contains("ReferencePath")) rpid = row.Field<Nullable<Int64>>("ReferencePath");
			if (rpid != null) refReferencePath = ObjectStore.Get<IfcReference>(rpid.Value);
		}
		
	}
}
