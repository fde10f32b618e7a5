namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;
	using System.Linq;

	public class IfcObjective : IfcConstraint
	{
		private Aggregate<IfcConstraint> aggBenchmarkValues;
		public IfcLogicalOperatorEnum? LogicalAggregator
		{
			get
			{
				object aux = Attributes["LogicalAggregator"];
				// An unset or unrecognised aggregator reads as null.
				if (aux is string && !string.IsNullOrEmpty(aux as string) && Enum.IsDefined(typeof(IfcLogicalOperatorEnum), aux)) return (IfcLogicalOperatorEnum)Enum.Parse(typeof(IfcLogicalOperatorEnum), aux as string);
				if (aux is IfcLogicalOperatorEnum) return (IfcLogicalOperatorEnum?)aux;
				else return null;
			}
			set
			{
				SetAttribute<IfcLogicalOperatorEnum?>("LogicalAggregator", value);
			}
		}
		public IfcObjectiveEnum ObjectiveQualifier
		{
			get
			{
				object aux = Attributes["ObjectiveQualifier"];
				// An unset or unrecognised qualifier reads as CODECOMPLIANCE, indistinguishable
				// from a stored CODECOMPLIANCE.
				if (aux is string && !string.IsNullOrEmpty(aux as string) && Enum.IsDefined(typeof(IfcObjectiveEnum), aux)) return (IfcObjectiveEnum)Enum.Parse(typeof(IfcObjectiveEnum), aux as string);
				if (aux is IfcObjectiveEnum) return (IfcObjectiveEnum)aux;
				else return IfcObjectiveEnum.CODECOMPLIANCE;
			}
			set
			{
				SetAttribute<IfcObjectiveEnum>("ObjectiveQualifier", value);
			}
		}
		public IfcLabel UserDefinedQualifier
		{
			get
			{
				return (string)Attributes["UserDefinedQualifier"];
			}
			set
			{
				SetAttribute<string>("UserDefinedQualifier", value);
			}
		}
		public Aggregate<IfcConstraint> BenchmarkValues
		{
			get 
			{
				EnsureLoaded();
				if (aggBenchmarkValues == null) return null;
				return ObjectStore.Get<Aggregate<IfcConstraint>>(aggBenchmarkValues); 
			}
			set
			{
				// The store is updated before the local field, so the field follows what was
				// written.
				ObjectStore.SetAggregateAttribute<IfcConstraint>(this, "BenchmarkValues", value);
				this.aggBenchmarkValues = value;
			} 
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			var columns = row.Table.Columns; // Set of available columns, the row may not contain all...
			long? aux; // This is an auxiliar variable, that holds the primitive value of the DB row
			aux = new long?(); // Initialization of the aux var to avoid compiler warnings
			// BenchmarkValues stays null when the column is absent or DB null.
			if(columns.Contains("BenchmarkValues")) aux = row.Field<long?>("BenchmarkValues"); // Get row value using DataRos extension method (it avoids object nullity issues)
			if(aux != null) this.aggBenchmarkValues = ObjectStore.Get<Aggregate<IfcConstraint>>(aux.Value, false); // Get referenced Instance by Id
		}
	}
}
