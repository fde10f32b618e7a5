/*
 * Positional light source with a radius, three attenuation factors and a point position. The
 * position is loaded by id from a DataRow and resolved through ObjectStore when read, while the
 * other values live in the Attributes map. IfcLightSourceSpot builds on this class.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public class IfcLightSourcePositional : IfcLightSource
	{
		private IfcCartesianPoint refPosition;
		public IfcPositiveLengthMeasure Radius
		{
			get { return (IfcPositiveLengthMeasure)(double?)this.Attributes["Radius"]; }
			set { this.SetAttribute<double?>("Radius", (double?)value); }
		}
		/// <summary>
		/// The three attenuation values are independent nullable doubles; no setter here checks
		/// their range.
		/// </summary>
		public IfcReal ConstantAttenuation
		{
			get { return (IfcReal)(double?)this.Attributes["ConstantAttenuation"]; }
			set { this.SetAttribute<double?>("ConstantAttenuation", (double?)value); }
		}
		public IfcReal DistanceAttenuation
		{
			get { return (IfcReal)(double?)this.Attributes["DistanceAttenuation"]; }
			set { this.SetAttribute<double?>("DistanceAttenuation", (double?)value); }
		}
		public IfcReal QuadricAttenuation
		{
			get { return (IfcReal)(double?)this.Attributes["QuadricAttenuation"]; }
			set { this.SetAttribute<double?>("QuadricAttenuation", (double?)value); }
		}
		public IfcCartesianPoint Position
		{
			get
			{
				this.EnsureLoaded();
				return refPosition == null ? null : ObjectStore.Get<IfcCartesianPoint>(refPosition);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcCartesianPoint>(this, "Position", value);
				refPosition = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			// Runs the light source loader first so LightColour is filled, then reads this class's
			// Position column.
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			long? positionId = columns.Contains("Position") ? row.Field<long?>("Position") : null;
			if (positionId.HasValue)
			{
				// IfcLightSourceSpot reaches this through base.LoadValues, so spot lights also get
				// their position here.
				refPosition = ObjectStore.Get<IfcCartesianPoint>(positionId.Value, false, null);
			}
		}
	}
}
