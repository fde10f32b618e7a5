/*
 * Spot light built on the positional light. It adds a concentration exponent, spread and beam
 * width angles, and an orientation reference. Loading chains through the positional and base light
 * loaders before reading Orientation, so one row fills colour, position and orientation.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public class IfcLightSourceSpot : IfcLightSourcePositional
	{
		/// <summary>
		/// Separate from the Orientation field of IfcLightSourceDirectional; neither class inherits
		/// from the other, so they share no storage.
		/// </summary>
		private IfcDirection refOrientation;
		public IfcReal ConcentrationExponent
		{
			get { return (IfcReal)(double?)this.Attributes["ConcentrationExponent"]; }
			set { this.SetAttribute<double?>("ConcentrationExponent", (double?)value); }
		}
		public IfcPositivePlaneAngleMeasure SpreadAngle
		{
			get { return (IfcPositivePlaneAngleMeasure)(double?)this.Attributes["SpreadAngle"]; }
			set { this.SetAttribute<double?>("SpreadAngle", (double?)value); }
		}
		public IfcPositivePlaneAngleMeasure BeamWidthAngle
		{
			get { return (IfcPositivePlaneAngleMeasure)(double?)this.Attributes["BeamWidthAngle"]; }
			set { this.SetAttribute<double?>("BeamWidthAngle", (double?)value); }
		}
		public IfcDirection Orientation
		{
			get
			{
				this.EnsureLoaded();
				return refOrientation == null ? null : ObjectStore.Get<IfcDirection>(refOrientation);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcDirection>(this, "Orientation", value);
				refOrientation = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			// Chains to IfcLightSourcePositional.LoadValues, which in turn calls
			// IfcLightSource.LoadValues.
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? orientationId = columns.Contains("Orientation") ? row.Field<long?>("Orientation") : null;
			if (orientationId.HasValue)
			{
				refOrientation = ObjectStore.Get<IfcDirection>(orientationId.Value, false, null);
			}
		}
	}
}
