/*
 * Holds one set of light distribution data: a main plane angle stored as a scalar attribute, plus
 * two aggregates of measures, one of secondary plane angles and one of luminous intensities. The
 * aggregates are found by id when a DataRow is loaded and are resolved through ObjectStore on
 * every read after EnsureLoaded. The angle goes through the Attributes map.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public class IfcLightDistributionData : Instance
	{
		private Aggregate<IfcPlaneAngleMeasure> aggSecondaryPlaneAngle;
		private Aggregate<IfcLuminousIntensityDistributionMeasure> aggLuminousIntensity;
		public IfcPlaneAngleMeasure MainPlaneAngle
		{
			get { return (IfcPlaneAngleMeasure)(double?)this.Attributes["MainPlaneAngle"]; }
			set { this.SetAttribute<double?>("MainPlaneAngle", (double?)value); }
		}
		public Aggregate<IfcPlaneAngleMeasure> SecondaryPlaneAngle
		{
			get
			{
				this.EnsureLoaded();
				return aggSecondaryPlaneAngle == null ? null : ObjectStore.Get<Aggregate<IfcPlaneAngleMeasure>>(aggSecondaryPlaneAngle);
			}
			set
			{
				// Writes the aggregate through ObjectStore first and only then caches it in the
				// field that the getter reads.
				ObjectStore.SetAggregateAttribute<IfcPlaneAngleMeasure>(this, "SecondaryPlaneAngle", value);
				aggSecondaryPlaneAngle = value;
			}
		}
		public Aggregate<IfcLuminousIntensityDistributionMeasure> LuminousIntensity
		{
			get
			{
				this.EnsureLoaded();
				return aggLuminousIntensity == null ? null : ObjectStore.Get<Aggregate<IfcLuminousIntensityDistributionMeasure>>(aggLuminousIntensity);
			}
			set
			{
				ObjectStore.SetAggregateAttribute<IfcLuminousIntensityDistributionMeasure>(this, "LuminousIntensity", value);
				aggLuminousIntensity = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			// This loader does not call base.LoadValues. It reads only the two aggregate id
			// columns, and MainPlaneAngle is not taken from the row here.
			DataColumnCollection columns = row.Table.Columns;
			long? secondaryPlaneAngleId = columns.Contains("SecondaryPlaneAngle") ? row.Field<long?>("SecondaryPlaneAngle") : null;
			if (secondaryPlaneAngleId.HasValue)
			{
				aggSecondaryPlaneAngle = ObjectStore.Get<Aggregate<IfcPlaneAngleMeasure>>(secondaryPlaneAngleId.Value, false, null);
			}
			// Each column is checked on its own, so a row may carry one aggregate id without the
			// other.
			long? luminousIntensityId = columns.Contains("LuminousIntensity") ? row.Field<long?>("LuminousIntensity") : null;
			if (luminousIntensityId.HasValue)
			{
				aggLuminousIntensity = ObjectStore.Get<Aggregate<IfcLuminousIntensityDistributionMeasure>>(luminousIntensityId.Value, false, null);
			}
		}
	}
}
