/*
 * Describes a light intensity distribution as a curve kind plus an aggregate of distribution data
 * entries, and can be used as a distribution data source select value. The curve is kept in the
 * Attributes map and decoded on each read. The aggregate is found by id when a DataRow is loaded
 * and resolved through ObjectStore on each read.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public class IfcLightIntensityDistribution : Instance, IfcLightDistributionDataSourceSelect, ISelectClass, IInstance
	{
		private Aggregate<IfcLightDistributionData> aggDistributionData;
		public IfcLightDistributionCurveEnum LightDistributionCurve
		{
			get
			{
				object val = this.Attributes["LightDistributionCurve"];
				string text = val as string;
				if (!string.IsNullOrEmpty(text) && Enum.IsDefined(typeof(IfcLightDistributionCurveEnum), text))
				{
					return (IfcLightDistributionCurveEnum)Enum.Parse(typeof(IfcLightDistributionCurveEnum), text);
				}
				if (val is IfcLightDistributionCurveEnum)
				{
					return (IfcLightDistributionCurveEnum)val;
				}
				// Missing or unmatched values read as TYPE_A, so callers cannot tell an unset
				// curve from one set to TYPE_A.
				return IfcLightDistributionCurveEnum.TYPE_A;
			}
			set { this.SetAttribute<IfcLightDistributionCurveEnum>("LightDistributionCurve", value); }
		}
		public Aggregate<IfcLightDistributionData> DistributionData
		{
			get
			{
				this.EnsureLoaded();
				return aggDistributionData == null ? null : ObjectStore.Get<Aggregate<IfcLightDistributionData>>(aggDistributionData);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcLightDistributionData>(this, "DistributionData", value);
				aggDistributionData = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			// There is no base.LoadValues call here; only the DistributionData column is read from
			// the row.
			DataColumnCollection columns = row.Table.Columns;
			long? distributionDataId = columns.Contains("DistributionData") ? row.Field<long?>("DistributionData") : null;
			if (distributionDataId.HasValue)
			{
				aggDistributionData = ObjectStore.Get<Aggregate<IfcLightDistributionData>>(distributionDataId.Value, false, null);
			}
		}
	}
}
