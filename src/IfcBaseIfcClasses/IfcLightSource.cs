/*
 * Abstract base for light sources that holds a name, ambient and main intensities as scalar
 * attributes, and a light colour reference. The subclasses below extend LoadValues by calling this
 * version first and then reading their own reference columns. Every reference getter follows the
 * same EnsureLoaded, then ObjectStore.Get, path.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Data;

	public abstract class IfcLightSource : IfcGeometricRepresentationItem
	{
		private IfcColourRgb refLightColour;
		public IfcLabel Name
		{
			get { return (IfcLabel)(string)this.Attributes["Name"]; }
			set { this.SetAttribute<string>("Name", (string)value); }
		}
		public IfcNormalisedRatioMeasure AmbientIntensity
		{
			get { return (IfcNormalisedRatioMeasure)(double?)this.Attributes["AmbientIntensity"]; }
			set { this.SetAttribute<double?>("AmbientIntensity", (double?)value); }
		}
		public IfcNormalisedRatioMeasure Intensity
		{
			get { return (IfcNormalisedRatioMeasure)(double?)this.Attributes["Intensity"]; }
			set { this.SetAttribute<double?>("Intensity", (double?)value); }
		}
		public IfcColourRgb LightColour
		{
			get
			{
				this.EnsureLoaded();
				// A null field means no colour was loaded or set; the store is only asked when a
				// reference exists.
				return refLightColour == null ? null : ObjectStore.Get<IfcColourRgb>(refLightColour);
			}
			set
			{
				ObjectStore.SetInstanceAttribute<IfcColourRgb>(this, "LightColour", value);
				refLightColour = value;
			}
		}
		protected override void LoadValues(DataRow row)
		{
			base.LoadValues(row);
			DataColumnCollection columns = row.Table.Columns;
			// A missing LightColour column or a null id leaves the colour reference as it was.
			long? lightColourId = columns.Contains("LightColour") ? row.Field<long?>("LightColour") : null;
			if (lightColourId.HasValue)
			{
				refLightColour = ObjectStore.Get<IfcColourRgb>(lightColourId.Value, false, null);
			}
		}
	}
}
