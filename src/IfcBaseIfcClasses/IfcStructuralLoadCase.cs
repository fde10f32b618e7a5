/*
 * Adds self-weight coefficients to a load case as an aggregate of ratio measures, written through
 * SetAggregateAttribute and read back from ObjectStore.
 */
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralLoadCase : IfcStructuralLoadGroup
	{
		private Aggregate<IfcRatioMeasure> aggSelfWeightCoefficients = null;

		public Aggregate<IfcRatioMeasure> SelfWeightCoefficients
		{
			get
			{
				base.EnsureLoaded();
				if (this.aggSelfWeightCoefficients == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcRatioMeasure>>(this.aggSelfWeightCoefficients);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcRatioMeasure>(this, "SelfWeightCoefficients", value);
				this.aggSelfWeightCoefficients = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? num = null;
			if (columns.Contains("SelfWeightCoefficients"))
			{
				num = row.Field<long?>("SelfWeightCoefficients");
			}
			if (num.HasValue)
			{
				// A missing column or DBNull leaves the aggregate null, which the getter reports
				// as null rather than as an empty aggregate.
				this.aggSelfWeightCoefficients = ObjectStore.Get<Aggregate<IfcRatioMeasure>>(num.Value, false, null);
			}
		}
	}
}
