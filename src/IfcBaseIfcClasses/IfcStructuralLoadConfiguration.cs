/*
 * Describes a load configuration as two aggregates: the load or result values and the length
 * locations. Each is set through SetAggregateAttribute, filled from a row by LoadValues and
 * resolved through ObjectStore on read.
 */
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralLoadConfiguration : IfcStructuralLoad
	{
		private Aggregate<IfcStructuralLoadOrResult> aggValues = null;

		private Aggregate<IfcLengthMeasure> aggLocations = null;

		public Aggregate<IfcStructuralLoadOrResult> Values
		{
			get
			{
				base.EnsureLoaded();
				if (this.aggValues == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcStructuralLoadOrResult>>(this.aggValues);
			}
			set
			{
				// The field keeps the passed aggregate, so a null assignment makes the getter
				// return null.
				ObjectStore.SetAggregateAttribute<IfcStructuralLoadOrResult>(this, "Values", value);
				this.aggValues = value;
			}
		}

		public Aggregate<IfcLengthMeasure> Locations
		{
			get
			{
				base.EnsureLoaded();
				if (this.aggLocations == null)
				{
					return null;
				}
				return ObjectStore.Get<Aggregate<IfcLengthMeasure>>(this.aggLocations);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcLengthMeasure>(this, "Locations", value);
				this.aggLocations = value;
			}
		}

		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? num = null;
			// The two columns load independently; one can be present while the other stays null.
			if (columns.Contains("Values"))
			{
				num = row.Field<long?>("Values");
			}
			if (num.HasValue)
			{
				this.aggValues = ObjectStore.Get<Aggregate<IfcStructuralLoadOrResult>>(num.Value, false, null);
			}
			long? num2 = null;
			if (columns.Contains("Locations"))
			{
				num2 = row.Field<long?>("Locations");
			}
			if (num2.HasValue)
			{
				this.aggLocations = ObjectStore.Get<Aggregate<IfcLengthMeasure>>(num2.Value, false, null);
			}
		}
	}
}
